/*
 * Summarizes one loaded Aspose.Cells workbook for a response. The file name, size and write time
 * come from the file on disk at the workbook's FileName. Calculation mode, protection, sheet count
 * and last-saved details come from the workbook itself.
 */
using BellaTro.Compare.API.Helpers;
using BellaTro.Compare.API.Models;
using Aspose.Cells;
using System.IO;

namespace BellaTro.Compare.API.Response
{
    public class WorkbookDetailsExtractor
    {
        private readonly Workbook _file;

        public WorkbookDetailsExtractor(Workbook workbook)
        {
            _file = workbook;
        }

        public WorkbookDetails GetDetails()
        {
            var fileInfo = new FileInfo(_file.FileName);
            var details = new WorkbookDetails()
            {
                AutoCalculate = _file.Settings.FormulaSettings.CalculationMode == CalcModeType.Automatic,
                FileName = fileInfo.Name,
                FileSize = fileInfo.Exists ? BytesFormatter.ToString(fileInfo.Length, 2) : "",
                LastModifiedBy = _file.BuiltInDocumentProperties.LastSavedBy,
                LastModified = _file.BuiltInDocumentProperties.LastSavedTime,
                LastWriteTime = fileInfo.LastWriteTime,
                Protected = _file.Settings.IsProtected,
                WorksheetCount = _file.Worksheets.Count,
            };
            return details;
        }
    }
}
