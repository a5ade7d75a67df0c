/*
 * Moves tabular data between WPF DataGrids, Excel sheets and semicolon-separated text lines using
 * NPOI, and every export writes the binary .xls (HSSF) format. The grid and text exports build a
 * workbook row by row and raise UpdateHandler with the index of each row written. They return
 * without saving once IsInterrupted is true, and set IsCompleted only after the file is written.
 * Import reads the first sheet into one ';'-joined string per row, the same line shape that
 * ExportDataTextToXLSX pages and ExportDataTextToXLSX2 splits back into cells. A single shared
 * instance holds these flags and the event, so every caller sees and sets the same state.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.Windows.Media;

namespace Braledor.Util
{
    /// <summary>
    /// WPF DataGrid Excel Export 기능 제공
    /// </summary> 
    public class ExcelExporter
    {
        /// <summary>
        /// Download 진행상태용 델리게이트
        /// </summary>
        /// <param name="value"></param>
        public delegate void UpdateEventHandler(int value);
        /// <summary>
        /// Raised after each sheet row is built, with that row's zero-based index; in a grid export
        /// the header row counts as row 0.
        /// </summary>
        public event UpdateEventHandler UpdateHandler;

        /// <summary>
        /// The only instance, because the private constructor prevents others, so the flags and
        /// event below are shared by every caller.
        /// </summary>
        private static readonly ExcelExporter _instance = new ExcelExporter();

        private ExcelExporter()
        {
        }
        
        /// <summary>
        /// ExcelExporter Singletone Instance
        /// </summary>
        public static ExcelExporter Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Checked after each written row, and when true the running export returns before the file
        /// is created. Each export resets it to false at its start, so it only takes effect if set
        /// after the export begins.
        /// </summary>
        public bool IsInterrupted { get; set; }
        /// <summary>
        /// True only after a workbook reached disk. It is reset to false when an export starts and
        /// stays false on interruption or write failure.
        /// </summary>
        public bool IsCompleted { get; private set; }
        /// <summary>
        /// Exports rows as displayed, reading text from the realized cell visuals rather than the
        /// bound items. When isCheckedList is true, only selected rows are exported. If grid.Items
        /// is null nothing is written and IsCompleted stays false.
        /// </summary>
        public void ExportDataGridToXLSX(string filePath, DataGrid grid, bool isCheckedList)
        {
            //Process Export
            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet");
            int ixRow = 0;
            IRow dataRow = null;
            bool isHeaderOn = false;
            
            //추출실행
            StringBuilder sb = new StringBuilder();

            IsInterrupted = false;
            IsCompleted = false;

            //각행별로
            var items = grid.Items;
            if (items != null)
            {
                foreach (var item in items)
                {
                    //행
                    var row = grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                    // Row virtualization leaves containers for off-screen items ungenerated, so
                    // scrolling the item into view and forcing layout creates its container before
                    // its cells are read. Rows that still have no container are skipped.
                    if (row == null)
                    {
                        grid.ScrollIntoView(item);
                        grid.UpdateLayout();
                        row = grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                    }
                    if (row != null)
                    {
                        if (isCheckedList == false || row.IsSelected)
                        {
                            //열
                            var presenter = FindVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(row);

                            int ixCol = 0;
                            // The header row is written once, from the cells of the first exported
                            // row, so an export with no rows has no header. The loop starts at
                            // index 1, so column 0's header is never written, and columns with a
                            // null header are skipped while later headers shift left.
                            if (!isHeaderOn)
                            {
                                dataRow = sheet.CreateRow(ixRow++);

                                //헤더 정리
                                for (int i = 1; i < grid.Columns.Count; ++i)
                                {
                                    var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(i);
                                    if (cell.Column.Header != null)
                                    {
                                        dataRow.CreateCell(ixCol).SetCellValue(cell.Column.Header.ToString());
                                        ixCol++;
                                    }
                                }
                                isHeaderOn = true;
                            }

                            //내용정리
                            dataRow = sheet.CreateRow(ixRow++);

                            ixCol = 0;
                            for (int i = 0; i < grid.Columns.Count; ++i)
                            {
                                var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(i);
                                // In a checked export, an unchecked CheckBox cell stops reading
                                // the row. The sheet row already exists, so it keeps only the
                                // cells written before that column.
                                var chkBox = cell.Content as CheckBox;
                                if (isCheckedList && chkBox != null)
                                {
                                    if (!chkBox.IsChecked.Value)
                                        break;
                                }

                                // A cell whose content is a TextBlock is read directly. Otherwise
                                // the first TextBlock in the content's visual tree is used, and a
                                // cell with neither is skipped, so later values move left into its
                                // column.
                                var txtBlock = cell.Content as TextBlock;
                                if (txtBlock != null)
                                {
                                    dataRow.CreateCell(ixCol++).SetCellValue(txtBlock.Text);
                                }
                                else
                                {
                                    txtBlock = FindVisualChild<TextBlock>(cell.Content as DependencyObject);
                                    if (txtBlock != null)
                                    {
                                        dataRow.CreateCell(ixCol++).SetCellValue(txtBlock.Text);
                                    }
                                }
                            }

                            // Reports the row just written, then honours an interrupt; returning
                            // here skips the file write entirely.
                            UpdateHandler?.Invoke(ixRow - 1);
                            if (IsInterrupted) return;
                        }
                    }
                }
                // The workbook is written only after all rows are built. Any failure while writing
                // just leaves IsCompleted false.
                try
                {
                    File.WriteAllText(filePath, sb.ToString());
                    FileStream fileWiter = File.Create(filePath);
                    workbook.Write(fileWiter);
                    fileWiter.Close();
                }
                catch (Exception)
                {
                    IsCompleted = false;
                    return;
                }

                IsCompleted = true;
            }
        }



        //UPLOAD
        public string[] ImportDataGridToXLSX(string filePath, string sReadType)
        {
            // Returns one string per kept row of the first sheet, with cells joined by ';'. An
            // sReadType of "member", in any case, makes column 3 a date column; any other value
            // leaves iDateIndex at -1, so no column matches.
            string[] arsDatalines = new string[0]; 
            string[] arsResult = new string[0];

            int SheetIndex_Import = 0;
             ISheet isheet;

            string sLine;
            char cSplit = ';';
            int iDateIndex = -1;
            int readIdx = 0;

            if (sReadType.ToLower() == "member")
            {
                iDateIndex = 3;
            }


            try
            {
                // 엑셀일어
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    // A .xls file is opened as HSSF directly, while any other extension goes
                    // through WorkbookFactory, which detects the format from the stream.
                    if (Path.GetExtension(filePath).ToLower() == ".xls")
                    {
                        HSSFWorkbook hssfwb = new HSSFWorkbook(fileStream);
                        isheet = hssfwb.GetSheetAt(SheetIndex_Import);
                    }
                    else
                    {
                        isheet = WorkbookFactory.Create(fileStream).GetSheetAt(SheetIndex_Import);
                    }

                }

                readIdx = 0;
                // Sized for every row up to LastRowNum, but only the first readIdx slots are
                // filled. readIdx advances only on kept rows, so dropped rows leave no gaps.
                arsDatalines = new string[isheet.LastRowNum + 1];

                for (int rowIndex = 0; rowIndex <= isheet.LastRowNum; rowIndex++)
                {
                     sLine = string.Empty;
                    if (isheet.GetRow(rowIndex) != null)
                    {
                        // NPOI's LastCellNum is one past the last cell index, so the loop also
                        // visits that index. No cell exists there, and the else-if below adds no
                        // separator for it.
                        for (int columnIndex = 0; columnIndex <= isheet.GetRow(rowIndex).LastCellNum; columnIndex++)
                        {
                            if (isheet.GetRow(rowIndex).GetCell(columnIndex) != null)
                            {
                                if (isheet.GetRow(rowIndex).GetCell(columnIndex).CellType == CellType.String)
                                {
                                    sLine = sLine + isheet.GetRow(rowIndex).GetCell(columnIndex).StringCellValue + cSplit.ToString();
                                }
                                else if (isheet.GetRow(rowIndex).GetCell(columnIndex).CellType == CellType.Numeric)
                                {
                                    // A numeric cell in the date column is read as a date and
                                    // written as yyyy-MM-dd. Other numeric cells use the double's
                                    // default string form, so 5 becomes "5".
                                    if (columnIndex == iDateIndex)
                                    {
                                        sLine = sLine + string.Format("{0:yyyy}", isheet.GetRow(rowIndex).GetCell(columnIndex).DateCellValue) + "-";
                                        sLine = sLine + string.Format("{0:MM}", isheet.GetRow(rowIndex).GetCell(columnIndex).DateCellValue) + "-";
                                        sLine = sLine + string.Format("{0:dd}", isheet.GetRow(rowIndex).GetCell(columnIndex).DateCellValue) + cSplit.ToString();
                                    }
                                    else
                                    {
                                        sLine = sLine + isheet.GetRow(rowIndex).GetCell(columnIndex).NumericCellValue + cSplit.ToString();
                                    }
                                }
                                else
                                {
                                    // Formula, boolean, blank and error cells go through
                                    // GetCellText.
                                    sLine = sLine + GetCellText(isheet.GetRow(rowIndex).GetCell(columnIndex)) + cSplit.ToString();
                                }
                            }
                            else if (columnIndex < isheet.GetRow(rowIndex).LastCellNum) // 빈 셀도 열 위치를 지킨다
                            {
                                // A missing cell before the row's end still adds a separator,
                                // which keeps later values in their column: cells "A", missing and
                                // 5 give "A;;5;".
                                sLine = sLine + cSplit.ToString();
                            }
                        }
                    }
                    sLine = sLine.Trim();
                    // Rows that are empty, or whose first column is empty (the line starts with
                    // ';'), are dropped. Kept rows lose their trailing separator, so "A;;5;"
                    // becomes "A;;5".
                    if (sLine.Length > 0 && !sLine[0].Equals(cSplit))
                    {
                        arsDatalines[readIdx++] = sLine.Substring(0, sLine.Length - 1);
                    }
                }
            }
            catch (IOException ioex)
            {
                // Errors are logged to the console and rethrown with fixed messages. Callers can
                // tell a read failure (IOException) from any other error, but the original
                // exception is not attached.
                Console.WriteLine(ioex.ToString());
                throw new IOException("FILE READ ERROR");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw new Exception("FILE DATA ERROR");
            }
            try
            {
                // Copies only the filled slots, so the result has exactly readIdx entries.
                arsResult = new string[readIdx];
                Array.Copy(arsDatalines, 0, arsResult, 0, readIdx);
            }
            catch { }

            return arsResult;
        }

        //EXCEL 분할 출력
        public void ExportDataTextToXLSX(string filePath, string[] arsData)
        {
            // Spreads the lines over files of about 20000 rows, writing each page through
            // ExportDataTextToXLSX2; an empty array writes nothing.
            if (arsData.Length == 0)
                return;


            const int nMaxRowOnOneFile = 20000; //강제 지정함으로 상수값 처리 - 파일별 최대 라인 수
            int totalData = arsData.Length;
            int nSplitQty = 1;
            string[] arsPages;
            int idx, plus1;

            int idxOff;

            // The page count is the line count divided by 20000, rounded up, so 45000 lines give 3
            // pages.
            nSplitQty = (int)Math.Ceiling((decimal)totalData / (decimal)nMaxRowOnOneFile);
            if (nSplitQty == 0) nSplitQty = 1;

            for (int pagNo = 0; pagNo < nSplitQty; pagNo++)
            {
                // The first page takes 20001 lines and each later page starts one line further on.
                // With 45000 lines, page 0 gets indices 0-20000, page 1 gets 20001-40000, and page
                // 2 gets 40001-44999.
                if (pagNo == 0)
                {
                    plus1 = 1;
                    idxOff = 0;
                }
                else
                {
                    plus1 = 0;
                    idxOff = 1;
                }

                arsPages = new string[nMaxRowOnOneFile + plus1];
                for (int i = 0; i < (nMaxRowOnOneFile + plus1); i++)
                {
                    try
                    {
                        // Reading past the end of arsData throws and stops filling, so the rest of
                        // the last page's slots stay null.
                        arsPages[i] = arsData[i + pagNo * nMaxRowOnOneFile + idxOff];
                    }
                    catch { break; }
                }

                // A single page keeps filePath. With more pages, each ".xls" in the path gets the
                // 1-based page number before it, so "out.xls" becomes "out_1.xls", "out_2.xls" and
                // so on.
                if (nSplitQty == 1)
                {
                    ExportDataTextToXLSX2(filePath, arsPages);
                }
                else
                {
                    ExportDataTextToXLSX2(filePath.Replace(".xls", "_" + (pagNo + 1).ToString() + ".xls"), arsPages);
                }
            }


        }
        //EXCEL 출력
        public void ExportDataTextToXLSX2(string filePath, string[] arsData)
        {
            // Writes each line as one sheet row, splitting on ';' and storing every piece as a
            // string cell. For example, "A;;5" gives the cells "A", "" and "5", so numbers are
            // saved as text.
            if (arsData.Length == 0)
                return;

            int totalData = arsData.Length;

            //Process Export      
            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet");
            int ixRow = 0;
            char cSplit = ';';
            IRow dataRow = null;

            //추출실행 
            StringBuilder sb = new StringBuilder();

            IsInterrupted = false;
            IsCompleted = false;

            
            for (int i = 0; i < totalData; i++)
            {
                try
                {
                    string[] arsResult = arsData[i].Split(cSplit);
                    
                    if (arsResult.Length == 0)
                        break;

                    //행 
                    dataRow = sheet.CreateRow(ixRow++);

                    //열   
                    int ixCol = 0;
                    for (int j = 0; j < arsResult.Length; j++)
                    {
                        dataRow.CreateCell(ixCol++).SetCellValue(arsResult[j]);
                    }
                    // Interrupting returns before any file is created and leaves IsCompleted
                    // false.
                    UpdateHandler?.Invoke(ixRow - 1);
                    if (IsInterrupted) return;

                    if (i + 2 > totalData)
                        break;
                }

                catch (Exception ex)
                {
                    // An exception on any line, such as Split on a null entry from an unfilled
                    // page slot, ends the loop, and the rows already built are still saved.
                    Console.WriteLine(ex.ToString());
                    break;
                }
            }

            FileStream fileWiter = null;
            File.WriteAllText(filePath, sb.ToString());
            fileWiter = File.Create(filePath);
            // The stream is closed in finally whether or not the write succeeds, and IsCompleted
            // reflects only the result of workbook.Write.
            try
            {
                workbook.Write(fileWiter);
                IsCompleted = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
                IsCompleted = false;
                return;
            }
            finally
            {
                fileWiter.Close();
            }
        }


        /// <summary>
        /// DataGrid Object Parsering
        /// </summary>
        /// <typeparam name="TChild"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        private TChild FindVisualChild<TChild>(DependencyObject obj) where TChild : DependencyObject
        {
            // Searches depth-first and returns the first TChild in visual-tree order, testing each
            // child before descending into it. A null start returns null.
            if (obj == null) return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                var match = child as TChild;

                if (match != null) return match;

                var subMatch = FindVisualChild<TChild>(child);

                if (subMatch != null) return subMatch;
            }
            return null;
        }

        private string GetCellText(ICell cell)
        {
            // Formula cells are read by their cached result type, so the last computed value is
            // returned without recalculating. Booleans give "True" or "False", and error or blank
            // cells give an empty string.
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric: return cell.NumericCellValue.ToString();
                case CellType.Boolean: return cell.BooleanCellValue.ToString();
                case CellType.String: return cell.StringCellValue;
                default: return string.Empty;
            }
        }
    }
}
