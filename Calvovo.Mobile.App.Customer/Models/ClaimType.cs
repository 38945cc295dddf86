/*
 * Holds Claim, Leave and ADARequest flags and compares one set against another: either all three
 * flags must agree, or any one shared flag counts as a match.
 */
namespace Calvovo.Mobile.App.Customer.Models
{
    public class ClaimType
    {
        public ClaimType(bool claim, bool leave, bool adaRequest)
        {
            Claim = claim;
            Leave = leave;
            ADARequest = adaRequest;
        }

        public bool Claim { get; set; }
        public bool Leave { get; set; }
        public bool ADARequest { get; set; }

        public bool Any()
        {
            return Claim || Leave || ADARequest;
        }

        public bool Matches(ClaimType activeClaimTypes, bool explicitMatch = false)
        {
            if (explicitMatch)
            {
                // Explicit mode needs all three flags equal, so Claim only does not match Claim
                // plus Leave.
                return (Claim == activeClaimTypes.Claim && Leave == activeClaimTypes.Leave &&
                        ADARequest == activeClaimTypes.ADARequest);
            }
            else
            {
                // A set with no flags matches anything and returns before activeClaimTypes is
                // read, so even null passes here.
                if (!Claim && !Leave && !ADARequest)
                {
                    return true;
                }

                bool a = false;
                // Otherwise one flag set in both is enough: Claim plus Leave matches an active set
                // of Leave only, but not one of ADARequest only.
                if ((Claim && activeClaimTypes.Claim) || (Leave && activeClaimTypes.Leave) ||
                   (ADARequest && activeClaimTypes.ADARequest))
                {
                    a = true;
                }

                return a;
            }


        }
    }
}
