using System.IO;
using System.Web.Mvc;

namespace SyvoZa.Utils
{
    /// <summary>
    /// Sends a stream as an Excel workbook (.xlsx) download under the given file name.
    /// </summary>
    public class MicrosoftExcelStreamResult : FileStreamResult
    {
        public MicrosoftExcelStreamResult(Stream fileStream, string fileName)
            : base(fileStream, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet")
        {
            FileDownloadName = fileName;
        }
    }
}
