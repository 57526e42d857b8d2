/*
 * Writes quantity items to a new Excel workbook through COM interop and lets the user save it. One
 * sheet, named after the title, gets the title merged across A1:H1, eight header labels in row 2
 * and one data row per item from row 3. A save dialog then picks the path and format, the workbook
 * is closed, Excel quits, and the saved file is opened with its associated program. Any exception
 * cleans up Excel and is shown in message boxes instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using QCUI.Models;

namespace QCUI.Services
{
    public class ExcelExporter
    {
        private string _title;
        private List<QuantityItemDisplayModel> _quantityItems = new List<QuantityItemDisplayModel>();

        public ExcelExporter(List<QuantityItemDisplayModel> quantityItems,string title)
        {
            _quantityItems= quantityItems;
            _title = title;
           
        }

        public void ExportToExcel()
        {
            Microsoft.Office.Interop.Excel.Application excelApp = null;
            Workbook excelWorkBook = null;
            try
            {
                excelApp = new Microsoft.Office.Interop.Excel.Application();
                excelWorkBook = excelApp.Workbooks.Add(System.Reflection.Missing.Value);
                // Excel collections are 1-based, so index 1 is the new workbook's first sheet.
                Worksheet sheet = (Worksheet)excelWorkBook.Worksheets[1];
                // Every cell is formatted as text, so codes and numbers are stored as typed rather
                // than reinterpreted by Excel.
                sheet.Cells.NumberFormat = "@";
                sheet.Name = _title;

                // 处理表头内容
                string col = "A1";
                string colString = "H1";
                var range = sheet.Range[col, colString];
                // The 0 argument merges the whole block A1:H1 into one cell rather than merging
                // row by row.
                range.Merge(0);
                range.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                range.Font.Size = 22;
                range.Font.Name = "黑体";
                range.Font.Bold = true;
                sheet.Cells[1, 1] = _title;
                range.EntireColumn.AutoFit();

                sheet.Cells[2, 1] = "序号";
                sheet.Cells[2, 2] = "项目类型";
                sheet.Cells[2, 3] = "项目编码";
                sheet.Cells[2, 4] = "项目名称";
                sheet.Cells[2, 5] = "项目特征描述";
                sheet.Cells[2, 6] = "计量单位";
                sheet.Cells[2, 7] = "工程量";
                sheet.Cells[2, 8] = "备注信息";

                // For i from 1 to 8 the letter runs from a to h, and each pass formats A2 through
                // that column; for i = 3 the range is A2:c2. After the last pass the whole header
                // row A2:H2 is bold and centered.
                for (int i = 1; i < 9; i++)
                {
                    col = "A2";
                    var  strSheetCol = (char)('a' + i - 1);
                    colString = $"{strSheetCol}2";
                    Range range2 = sheet.Range[col, colString];
                    range2.Font.Size = 14;
                    range2.Font.Bold = true;
                    range2.Font.Name = "宋体";
                    range2.EntireColumn.AutoFit();
                    range2.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                }

                // Item i goes to row i + 3, below the title and header rows; column 8 (remarks) is
                // left empty.
                for (int i = 0; i < _quantityItems.Count; i++)
                {  //创建数据行
                    sheet.Cells[i + 3, 1] = _quantityItems[i].Number;
                    sheet.Cells[i + 3, 2] = _quantityItems[i].TypeName;
                    sheet.Cells[i + 3, 3] = _quantityItems[i].ItemCoding;
                    sheet.Cells[i + 3, 4] = _quantityItems[i].ItemName;
                    sheet.Cells[i + 3, 5] = _quantityItems[i].ItemDescription;
                    sheet.Cells[i + 3, 6] = _quantityItems[i].MeasureUnit;
                    sheet.Cells[i + 3, 7] = _quantityItems[i].Quantity;
                }

                // Suppresses Excel's prompts, such as the overwrite confirmation during SaveAs.
                excelApp.DisplayAlerts = false;

                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = ".xlsx";
                saveFileDialog.Filter = "Office 2007 File|*.xlsx|Office 2000-2003 File|*.xls|所有文件|*.*";
                if (saveFileDialog.ShowDialog() == true)
                {
                    // The second filter saves in the 2000-2003 format; the others in the default one.
                    if (saveFileDialog.FileName != "")
                        excelWorkBook.SaveAs(saveFileDialog.FileName, saveFileDialog.FilterIndex == 2 ? (object)XlFileFormat.xlExcel8 : System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value, System.Reflection.Missing.Value, XlSaveAsAccessMode.xlNoChange,
                        System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                }

                excelWorkBook.Close(Type.Missing, Type.Missing, Type.Missing);
                excelApp.Quit();
                // Cleared so that an exception from here on does not make the catch block quit
                // Excel a second time.
                excelApp = null;
                // When the dialog was cancelled, FileName is empty and nothing is opened.
                if (!string.IsNullOrEmpty(saveFileDialog.FileName))
                    Process.Start(saveFileDialog.FileName);
            }
            catch (Exception e)
            {
                // A failure before Excel quits closes the workbook unsaved and quits Excel, so no
                // hidden Excel process is left running.
                if (excelApp != null)
                {
                    excelWorkBook?.Close(false, Type.Missing, Type.Missing);
                    excelApp.Quit();
                }
                MessageBox.Show(e.ToString());
                MessageBox.Show(e.StackTrace);
            }
        }


    }
}
