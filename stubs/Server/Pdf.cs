// Stands in for the insurer's backend API: the PDF files it serves, written from the document's data.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Calvovo.StubServer
{
    /// <summary>A minimal PDF 1.4: one page, Helvetica, one text line per entry, computed xref offsets.</summary>
    public static class Pdf
    {
        public static byte[] Write(IEnumerable<string> lines)
        {
            var text = new StringBuilder("BT /F1 12 Tf 16 TL 56 780 Td\n");
            foreach (var line in lines.Take(45))
            {
                text.Append('(').Append(Escape(line)).Append(") Tj T*\n");
            }
            text.Append("ET");
            var content = Latin1(text.ToString());

            var objects = new List<byte[]>
            {
                Latin1("<< /Type /Catalog /Pages 2 0 R >>"),
                Latin1("<< /Type /Pages /Kids [3 0 R] /Count 1 >>"),
                Latin1("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>"),
                Concat(Latin1($"<< /Length {content.Length} >>\nstream\n"), content, Latin1("\nendstream")),
                Latin1("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>")
            };

            using (var output = new MemoryStream())
            {
                Put(output, Latin1("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n"));
                var offsets = new List<long>();
                for (var i = 0; i < objects.Count; i++)
                {
                    offsets.Add(output.Position);
                    Put(output, Latin1($"{i + 1} 0 obj\n"));
                    Put(output, objects[i]);
                    Put(output, Latin1("\nendobj\n"));
                }
                var xref = output.Position;
                var table = new StringBuilder($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
                foreach (var offset in offsets)
                {
                    table.Append(offset.ToString("D10")).Append(" 00000 n \n");
                }
                table.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
                Put(output, Latin1(table.ToString()));
                return output.ToArray();
            }
        }

        private static string Escape(string line)
        {
            return (line ?? string.Empty).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", " ").Replace("\n", " ");
        }

        /// <summary>Latin-1 bytes (WinAnsi agrees for the letters used); other characters become '?'.</summary>
        private static byte[] Latin1(string text)
        {
            return text.Select(c => c <= '\u00ff' ? (byte)c : (byte)'?').ToArray();
        }

        private static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        private static void Put(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
