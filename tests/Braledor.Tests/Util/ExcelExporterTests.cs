/*
 * Round-trips semicolon-separated member and measurement rows through ExcelExporter's export and
 * import methods, and reads back sheets built directly with NPOI. ExcelExporter is reached through
 * its Instance property after loading Braledor.Util into a separate load context, so all calls go
 * through dynamic and results are cast back to bool or string arrays. Each test instance writes
 * into its own temporary folder, removed in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Loader;
using Braledor.Util;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace Braledor.Tests
{
    /// <summary>Excel export and import of member and measurement rows (ExcelExporter, NPOI).</summary>
    public class ExcelExporterTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("util-excel").FullName;

        // ExcelExporter.Instance. Its private FindVisualChild<TChild> is constrained to WPF's DependencyObject, so
        // loading the class needs WindowsBase, which Linux lacks: Braledor.Util is loaded into a context that
        // answers WindowsBase with an assembly holding only an empty DependencyObject.
        private static readonly dynamic Excel = new WpfLessContext().LoadFromAssemblyPath(typeof(Common).Assembly.Location)
            .GetType("Braledor.Util.ExcelExporter").GetProperty("Instance").GetValue(null);

        private class WpfLessContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                // Every other assembly is left to the default context by returning null, so only
                // WindowsBase is replaced.
                if (name.Name != "WindowsBase") return null;
                // The assembly takes the requested name so Braledor.Util's reference resolves to
                // it, and it is built against the runtime's core library.
                var builder = new PersistedAssemblyBuilder(name, typeof(object).Assembly);
                builder.DefineDynamicModule("WindowsBase").DefineType("System.Windows.DependencyObject", TypeAttributes.Public).CreateType();
                var image = new MemoryStream();
                builder.Save(image);
                // The stream is rewound after saving because LoadFromStream reads from the current
                // position.
                image.Position = 0;
                return LoadFromStream(image);
            }
        }

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void MemberRows_ExportAndImportBack()
        {
            string[] rows =
            {
                "ID;Name;Birthday;Age;Gender;Height;Weight;MuscleMass",
                "M001;Hong Gildong;1990-01-31;34;male;175.2;70.5;31.2",
                "M002;Kim Mina;1985-07-02;38;female;162;55;"
            };
            string file = Path.Combine(_dir, "members.xls");

            Excel.ExportDataTextToXLSX(file, rows);

            Assert.True((bool)Excel.IsCompleted);
            // The trailing empty MuscleMass field of M002 must survive the round trip, so the rows
            // come back exactly as given.
            Assert.Equal(rows, (string[])Excel.ImportDataGridToXLSX(file, "member"));
        }

        [Fact]
        public void MeasurementRows_ExportAndImportBack_Neis()
        {
            string[] rows =
            {
                "Name;ID;Date;Time;Height;Weight;Age;Sex",
                "Lee;S100;2024-05-06;12:30:00;150.1;45.2;12;1",
                "Park;S101;2024-05-06;12:41:00;148;41.9;11;2"
            };
            string file = Path.Combine(_dir, "neis.xls");

            // Measurement rows use the second export method and the neis import mode, and the
            // round trip must still return the rows unchanged.
            Excel.ExportDataTextToXLSX2(file, rows);

            Assert.Equal(rows, (string[])Excel.ImportDataGridToXLSX(file, "neis"));
        }

        [Fact]
        public void Export_PastTwentyThousandRows_SplitsIntoFiles()
        {
            // 20003 rows of three fields each; the expected split puts 20001 of them in list_1.xls
            // and the remaining 2 in list_2.xls.
            string[] rows = Enumerable.Range(0, 20003).Select(i => "ID" + i + ";Name" + i + ";" + (i % 90)).ToArray();
            string file = Path.Combine(_dir, "list.xls");

            Excel.ExportDataTextToXLSX(file, rows);

            // Once the rows are split, nothing is written under the requested name, and the parts
            // take _1 and _2 suffixes.
            Assert.False(File.Exists(file));
            string[] first = (string[])Excel.ImportDataGridToXLSX(Path.Combine(_dir, "list_1.xls"), "member");
            string[] second = (string[])Excel.ImportDataGridToXLSX(Path.Combine(_dir, "list_2.xls"), "member");
            Assert.Equal(20001, first.Length);
            // Concatenating the parts in file order must give back every row in its original
            // order.
            Assert.Equal(rows, first.Concat(second));
        }

        // A sheet typed in Excel: the birthday (column 3 of a member sheet) is a date cell, numbers are numeric
        // cells, and a cell left empty is never created.
        [Fact]
        public void Import_ExcelTypedSheet_KeepsColumns()
        {
            var workbook = new HSSFWorkbook();
            IRow row = workbook.CreateSheet("Sheet").CreateRow(0);
            row.CreateCell(0).SetCellValue("M003");
            row.CreateCell(1).SetCellValue("Choi");
            row.CreateCell(3).SetCellValue(new DateTime(2001, 3, 9));   // column 2 left empty
            row.CreateCell(4).SetCellValue(171.5);
            string file = Path.Combine(_dir, "typed.xls");
            using (FileStream stream = File.Create(file)) workbook.Write(stream);

            // The missing cell becomes an empty field between the semicolons, the date cell comes
            // back as yyyy-MM-dd and the numeric cell as 171.5.
            Assert.Equal(new[] { "M003;Choi;;2001-03-09;171.5" }, (string[])Excel.ImportDataGridToXLSX(file, "member"));
        }

        // A sheet typed in Excel may hold a computed cell (formula) and a yes/no cell (boolean).
        [Fact]
        public void Import_FormulaAndBooleanCells_ReadAsText()
        {
            var workbook = new HSSFWorkbook();
            IRow row = workbook.CreateSheet("Sheet").CreateRow(0);
            row.CreateCell(0).SetCellValue("M004");
            row.CreateCell(1).SetCellValue("Yoon");
            row.CreateCell(2).SetCellFormula("30+4");
            // Evaluating stores the formula's result, 34, in the cell so the file holds a value
            // alongside the formula text.
            workbook.GetCreationHelper().CreateFormulaEvaluator().EvaluateFormulaCell(row.GetCell(2));
            row.CreateCell(3).SetCellValue(true);
            string file = Path.Combine(_dir, "computed.xls");
            using (FileStream stream = File.Create(file)) workbook.Write(stream);

            // The formula cell reads as its result and the boolean cell as True.
            Assert.Equal(new[] { "M004;Yoon;34;True" }, (string[])Excel.ImportDataGridToXLSX(file, "neis"));
        }
    }
}
