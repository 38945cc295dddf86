/*
 * Covers the payment and document journeys of the customer app on the text phone, where Do sends a
 * command and returns the screen as text. Several tests change jane.doe's claim C200002 at the
 * stub server. KeepingTheClaim snapshots that claim's JSON beforehand and swaps the copy back in
 * afterwards, so later tests see the seed data whatever fails. Downloads are checked by reading
 * the file the document view model points at and matching its four-byte %PDF header. Effects at
 * the server are checked by reading the claim JSON back from the Store.
 */
using System;
using System.IO;
using System.Linq;
using Calvovo.Host;
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.StubServer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Calvovo.Tests
{
    /// <summary>J27-J32: payments, payment report, direct deposit, letters and documents, uploads, authorization forms.</summary>
    [Collection("App")]
    public class PaymentsTests : PhoneTests
    {
        private const string Claim = "C200002";

        public PaymentsTests(PhoneFixture fixture) : base(fixture)
        {
        }

        private JObject ServerClaim()
        {
            // Single on both the user and the claim throws if the seed holds none or more than
            // one.
            lock (Store.Sync) return Store.Users.Single(u => u.Email == "jane.doe@example.com").Claims.OfType<JObject>().Single(c => (string)c["Identifier"] == Claim);
        }

        /// <summary>Runs a test that changes the claim at the server, and puts the claim back as it was afterwards.</summary>
        private void KeepingTheClaim(Action test)
        {
            JObject saved;
            // DeepClone gives a copy that later edits to the live claim do not reach. Replace then
            // puts that copy where the live claim sits in its parent.
            lock (Store.Sync) saved = (JObject)ServerClaim().DeepClone();
            try
            {
                test();
            }
            finally
            {
                lock (Store.Sync) ServerClaim().Replace(saved);
            }
        }

        private void ToClaimDetail()
        {
            fixture.LogIn();
            var benefits = Do("tap benefitsButton").Split('\n').Where(l => l.StartsWith("    - ")).ToList();
            // The claim's row is the one that starts with "Claim C200002".
            Do("item benefitsListView " + benefits.FindIndex(l => l.StartsWith("    - Claim " + Claim)));
            Assert.IsType<BenefitDetailPage>(Phone.TopPage);
        }

        private void AssertIsPdf(string path)
        {
            var bytes = File.ReadAllBytes(path);
            // GetString with a count of 4 throws if the file is shorter than four bytes.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
        }

        [Fact]
        public void J27MyPaymentsHighlightsTheLatestPaymentAndListsTheRest()
        {
            fixture.LogIn();
            var screen = Do("tap myPaymentsTile");

            Assert.IsType<MyPaymentsPage>(Phone.TopPage);
            // The latest payment ($1,250.00 on My knee, posted three days ago) fills the header
            // and is not repeated as a C200002 row. The older payment, from 380 days back, shows
            // as a row with its MMM d, yyyy date.
            Assert.Contains("mostRecentPaymentLabel: label \"$1,250.00\"", screen);
            Assert.Contains("mostRecentBenefitNameLabel: label \"My knee\"", screen);
            Assert.Contains("- Short Term Disability (C900001) | $980.00 | Posted " + DateTime.Today.AddDays(-380).ToString("MMM d, yyyy"), screen);
            Assert.Contains("mostRecentPostedDateLabel: label \"" + DateTime.Today.AddDays(-3).ToString("MMM d, yyyy") + "\"", screen);
            Assert.DoesNotContain("(C200002) | $1,250.00", screen);
            Assert.Contains("directDepositButton: button \"Switch to Direct Deposit\"", screen);

            // Opening that row must carry its claim, C900001, to the payments page.
            screen = Do("item paymentsListView 0");
            var payments = Assert.IsType<ViewPaymentsPageViewModel>(Phone.TopPage.BindingContext);
            Assert.Equal("C900001", payments.ClaimContext.ClaimId);
            Assert.Contains("$980.00 | Posted " + DateTime.Today.AddDays(-380).ToString("MMM d, yyyy"), screen);
        }

        [Fact]
        public void J28ThePaymentReportIsFetchedAsAPdfAndShown()
        {
            ToClaimDetail();
            Do("tap bigButton1");
            Assert.IsType<ViewPaymentsPage>(Phone.TopPage);

            Do("tap downloadButton");

            var document = Assert.IsType<ViewDocumentPageViewModel>(Phone.TopPage.BindingContext);
            // The report is fetched by a POST, saved under the fixture's data folder and shown in
            // the PDF view.
            Assert.Contains(fixture.Requests, r => r == "POST /MobileServices/v1/Payment/GetPaymentReport");
            Assert.StartsWith(fixture.DataFolder, document.DocumentPath);
            AssertIsPdf(document.DocumentPath);
            Assert.Contains("pdfWebView: pdf view \"" + document.DocumentPath, Phone.Screen());
        }

        [Fact]
        public void J29DirectDepositIsSavedAtTheServerAfterBothConfirmations() => KeepingTheClaim(() =>
        {
            fixture.LogIn();
            Do("tap myPaymentsTile");
            Do("tap directDepositButton");
            var claims = Phone.Screen().Split('\n').Single(l => l.Contains("pickerBenefit:"));
            // The picker line lists its items after "items: " (seven characters), separated by " |
            // ". The index of the item containing C200002 is picked.
            Do("pick pickerBenefit " + claims.Substring(claims.IndexOf("items: ") + 7).Split(" | ").ToList().FindIndex(c => c.Contains(Claim)));
            Do("tap continueButton");
            Assert.IsType<DirectDepositInterrupterPage>(Phone.TopPage);
            Do("tap continueButton");
            Assert.IsType<DirectDepositPage>(Phone.TopPage);

            Do("type bankName First Bank");
            Do("type routingNumber 011000015");
            Do("type accountNumber AB12345678");
            Do("pick accountTypePicker 1");
            Do("tap submitButton");
            // The first dialog repeats the entered routing number. OK and then Continue are both
            // needed before the success message.
            Assert.Contains("Routing number: 011000015", Phone.Dialogs.Last().Message);
            Do("answer OK");
            Do("answer Continue");
            Assert.Equal("Your direct deposit information was saved.", Phone.Dialogs.Last().Message);
            Do("answer OK");

            var saved = ServerClaim();
            // The server must now hold the bank details, with account type choice 1 stored as code
            // "S".
            Assert.Equal("True", (string)saved["HasDirectDeposit"]);
            Assert.Equal("First Bank", (string)saved["DirectDeposit"]["BankName"]);
            Assert.Equal("S", (string)saved["DirectDeposit"]["AccountTypeCode"]);
            Assert.Equal("011000015", (string)saved["DirectDeposit"]["RoutingNumber"]);
            Assert.IsNotType<DirectDepositPage>(Phone.TopPage);
        });

        [Theory]
        [InlineData("routingNumber", "01100001", "routingNumber: field \"Routing Number\": \"01100001\" error \"The routing number must be 9 digits.\"")]
        [InlineData("routingNumber", "011000016", "error \"This is not a valid routing number.\"")]
        [InlineData("accountNumber", "1234-5678", "error \"The account number cannot contain hyphens.\"")]
        [InlineData("accountNumber", "123456789012345678901", "error \"The account number cannot be longer than 20 characters.\"")]
        [InlineData("bankName", "Bank $", "error \"The bank name contains characters that are not allowed.\"")]
        public void J29DirectDepositChecksEachField(string field, string value, string expected)
        {
            fixture.LogIn();
            // Navigates straight to the page. The interrupter page may come first and is passed
            // with Continue.
            fixture.Navigate("/CustomNavigationPage/DirectDepositPage");
            if (Phone.TopPage is DirectDepositInterrupterPage) Do("tap continueButton");
            // Counts save requests beforehand, so the final check shows the invalid form sent
            // none.
            var saves = fixture.Requests.Count(r => r.EndsWith("/DirectDeposit/SaveDirectDeposit"));

            var screen = Do($"type {field} {value}");

            // Each case types one bad value and expects that field's error text. Submit must then
            // show the Missing or Invalid Information dialog instead of saving.
            Assert.Contains(expected, screen);
            Do("tap submitButton");
            Assert.Equal("Missing or Invalid Information", Phone.Dialogs.Last().Title);
            Do("answer OK");
            Assert.Equal(saves, fixture.Requests.Count(r => r.EndsWith("/DirectDeposit/SaveDirectDeposit")));
        }

        [Fact]
        public void J30LettersAttachmentsAndDocumentsAreShownAsPdfAndPrinted()
        {
            ToClaimDetail();
            var screen = Do("tap bigButton2");
            Assert.Contains("- Claim approval letter | Jane Doe", screen);

            Do("item toYouItemsList 0");
            // Opening the first to-you item lists its attachments. Attachment 1 must open as a
            // PDF.
            Assert.Contains("- Your rights under ERISA", Phone.Screen());
            Do("item attachmentsList 1");
            var attachment = Assert.IsType<ViewDocumentPageViewModel>(Phone.TopPage.BindingContext);
            AssertIsPdf(attachment.DocumentPath);
            Do("back");
            Do("tap backButton");

            screen = Do("tap fromYouButton");
            Assert.Contains("- Fax: 5559876543", screen);
            // receipt.jpg: a from-you item of an image type cannot be viewed.
            Do("item fromYouItemsList 1");
            Assert.Equal("Document Unavailable", Phone.Dialogs.Last().Title);
            Do("answer OK");
            // After the dialog the user stays on the letters page.
            Assert.IsType<LettersAndDocumentsPage>(Phone.TopPage);

            Do("item fromYouItemsList 2");
            var fax = Assert.IsType<ViewDocumentPageViewModel>(Phone.TopPage.BindingContext);
            AssertIsPdf(fax.DocumentPath);

            var printed = new StringWriter();
            // Printing writes a line to the console. Console.Out is redirected to a StringWriter
            // and restored in finally so later output is unaffected, and the line must name the
            // shown file's path.
            var console = Console.Out;
            Console.SetOut(printed);
            try
            {
                Do("tap headerPdf");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("phone prints " + fax.DocumentPath, printed.ToString());
        }

        [Fact]
        public void J31PhotosFromTheCameraAreReviewedAndUploadedOnePerFile() => KeepingTheClaim(() =>
        {
            ToClaimDetail();
            Do("tap uploadDocumentButton");
            var upload = Assert.IsType<UploadDocumentPageViewModel>(Phone.TopPage.BindingContext);
            Assert.Contains("uploadButton: button \"Submit\" (disabled)", Phone.Screen());

            // The splash page comes first until it is marked read; Continue goes on to the camera.
            for (var i = 0; i < 3; i++)
            {
                Do("tap dropShadowTakePhoto");
                if (Phone.TopPage is UploadSplashPage) Do("tap buttonGoBack");
            }
            // Three passes must yield three photos whether or not the splash page showed on a
            // pass.
            Assert.Equal("3", upload.PhotoCount);

            Do("tap dropShadowReviewPhotos");
            // Deleting the third photo in review must leave two.
            Do("item photosLayout 2");
            Do("tap deleteButton");
            Do("tap backButton");
            Assert.Equal("2", upload.PhotoCount);

            Do("pick categoryPicker 0");
            Do("type editorNotes Pages from my doctor");
            // Each photo is its own UploadFile request, so two photos mean two more requests. The
            // server must then hold two documents with these notes, both image/png.
            var uploads = fixture.Requests.Count(r => r.EndsWith("/Document/UploadFile"));
            Do("tap uploadButton");

            Assert.Equal("2 documents were uploaded.", Phone.Dialogs.Last().Message);
            Do("answer OK");
            Assert.Equal(uploads + 2, fixture.Requests.Count(r => r.EndsWith("/Document/UploadFile")));
            var documents = ServerClaim()["Correspondence"]["FromYou"]["UploadedDocuments"].Where(d => (string)d["Notes"] == "Pages from my doctor").ToList();
            Assert.Equal(2, documents.Count);
            Assert.All(documents, d => Assert.Equal("image/png", (string)d["ContentType"]));
        });

        [Fact]
        public void J31DocumentsPickedTogetherAreUploadedAndACancelledPickerAddsNothing() => KeepingTheClaim(() =>
        {
            // The files go into a Documents folder under the data folder, where the picker answer
            // finds them by name. The PDF file starts with the %PDF header.
            var documents = Directory.CreateDirectory(Path.Combine(fixture.DataFolder, "Documents")).FullName;
            File.WriteAllBytes(Path.Combine(documents, "letter.pdf"), System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n"));
            File.WriteAllText(Path.Combine(documents, "note.txt"), "Rest the knee for two weeks.");
            ToClaimDetail();
            Do("tap uploadDocumentButton");
            var upload = Assert.IsType<UploadDocumentPageViewModel>(Phone.TopPage.BindingContext);

            Do("tap dropShadowDocument");
            Assert.Equal("Select the Files to Upload", Phone.Dialogs.Last().Title);
            Do("answer Cancel");
            // A cancelled picker adds nothing. PhotoCount counts picked documents as well as
            // photos.
            Assert.Equal("0", upload.PhotoCount);
            Do("tap dropShadowDocument");
            Do("answer letter.pdf, note.txt");
            Assert.Equal("2", upload.PhotoCount);

            Do("pick categoryPicker 0");
            Do("type editorNotes Picked documents");
            Do("tap uploadButton");
            Do("answer OK");
            var uploaded = ServerClaim()["Correspondence"]["FromYou"]["UploadedDocuments"].Where(d => (string)d["Notes"] == "Picked documents").ToList();
            // The content types are expected from the file extensions and sorted, so upload order
            // does not matter.
            Assert.Equal(new[] { "application/pdf", "text/plain" }, uploaded.Select(d => (string)d["ContentType"]).OrderBy(t => t));
        });

        [Fact]
        public void J32TheSpanishFormIsCheckedAndAcceptedAndLeavesTheList() => KeepingTheClaim(() =>
        {
            ToClaimDetail();
            Do("tap formsButton");
            Assert.Contains("- Autorización para divulgar información", Phone.Screen());
            Do("item formsListView 1");
            // Accept is disabled when the form opens, and the test scrolls the web view before
            // filling it in.
            Assert.Contains("acceptButton: button \"Aceptar y firmar\" (disabled)", Phone.Screen());
            Do("scroll webView");

            // With the name empty, Accept shows only the name error. The SSN error appears once
            // eight digits are typed.
            Do("type insuredNameInput");
            var screen = Do("tap acceptButton");
            Assert.Equal("Información incompleta", Phone.Dialogs.Last().Title);
            Assert.Contains("error \"Por favor, escriba el nombre del asegurado.\"", screen);
            Assert.DoesNotContain("Seguro Social válido", screen);
            Do("answer Aceptar");
            Assert.Contains("error \"Por favor, escriba un número de Seguro Social válido.\"", Do("type ssnInput 12345678"));

            Do("type insuredNameInput Juana Doe");
            Do("type ssnInput 123-45-6789");
            // The relationship picker's first item is empty, so index 1 is Esposo/Esposa.
            Assert.Contains("(5 items:  | Esposo/Esposa | Padre/Madre | Hijo/Hija | Otra/Otro)", Phone.Screen());
            Do("pick relationshipPicker 1");
            Do("tap acceptButton");
            Do("answer Aceptar");

            // The form is found by name across all form groups. It must be marked as submitted
            // online with the name that was typed.
            var form = ServerClaim()["Forms"].SelectMany(g => g["Forms"]).Single(f => (string)f["FormName"] == "CU-3456-AUTH-SP");
            Assert.Equal("true", (string)form["IsFormSubmittedOnline"]);
            Assert.Equal("Juana Doe", (string)form["Submission"]["Name"]);
            Assert.IsType<BenefitDetailPage>(Phone.TopPage);

            // After acceptance the Spanish form leaves the list, while the English authorization
            // stays.
            screen = Do("tap formsButton");
            Assert.DoesNotContain("Autorización para divulgar información", screen);
            Assert.Contains("- Authorization to release information", screen);
        });
    }
}
