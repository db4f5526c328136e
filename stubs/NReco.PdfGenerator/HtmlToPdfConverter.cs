// Stand-in for the NReco.PdfGenerator package (not served here): hands the HTML on to the
// wkhtmltopdf program (on PATH), which is the tool the package wraps.
using System;
using System.Diagnostics;
using System.IO;

namespace NReco.PdfGenerator
{
    /// <summary>
    /// Writes the HTML, and any cover, to temporary files, then runs the wkhtmltopdf program on
    /// them. The temporary files are deleted afterwards. A nonzero exit code or a missing output
    /// file throws with the program's error output.
    /// </summary>
    public class HtmlToPdfConverter
    {
        public string WkHtmlToPdfExeName { get; set; } = "wkhtmltopdf";

        public void GeneratePdf(string htmlContent, string coverHtml, string outputPdfFilePath)
        {
            string htmlFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".html");
            File.WriteAllText(htmlFile, htmlContent);
            try
            {
                GeneratePdfFromFile(htmlFile, coverHtml, outputPdfFilePath);
            }
            finally
            {
                File.Delete(htmlFile);
            }
        }

        public void GeneratePdfFromFile(string htmlFilePath, string coverHtml, string outputPdfFilePath)
        {
            string coverFile = null;
            if (!string.IsNullOrEmpty(coverHtml))
            {
                coverFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".html");
                File.WriteAllText(coverFile, coverHtml);
            }
            try
            {
                var info = new ProcessStartInfo(WkHtmlToPdfExeName,
                    $"--quiet --enable-local-file-access {(coverFile != null ? $"cover \"{coverFile}\" " : "")}\"{htmlFilePath}\" \"{outputPdfFilePath}\"")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true
                };
                using (var process = Process.Start(info))
                {
                    string error = process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode != 0 || !File.Exists(outputPdfFilePath))
                        throw new Exception($"wkhtmltopdf: {error}");
                }
            }
            finally
            {
                if (coverFile != null)
                    File.Delete(coverFile);
            }
        }
    }
}
