using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Braledor.Api.Model;
using Xunit;

namespace Braledor.Tests
{
    // The result sheets (Sheet2, SheetJP, Sheet_ALL) read the document ManagerCommon.GetSheetResource picks (these two are its
    // fallbacks for adults and children), validate it against sheet.xsd under the healthcare namespace (a failure throws and the
    // print preview and result tab stay empty), print page N from FirstChild.ChildNodes[N-1] on the background its "background"
    // attribute names, and look every value up on the Analysis by its property path (an unknown name drops the node).
    public class ResultSheetDocumentTests
    {
        private static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "Result");

        [Theory]
        [InlineData("BC300_EN_KG_A4")]
        [InlineData("BC_KID_EN_KG_A4")]
        public void Shipped_sheet_validates_has_its_backgrounds_and_names_only_analysis_values(string name)
        {
            var schema = new XmlSchemaSet();
            schema.Add("http://schema.telvoza.com/application/resource/healthcare", new XmlTextReader(Path.Combine(Folder, "sheet.xsd")));
            XDocument document = XDocument.Load(Path.Combine(Folder, name + ".xml"));
            // Rethrowing from the handler turns every schema warning or error into a test failure,
            // as it would be when a sheet loads.
            document.Validate(schema, (o, e) => throw e.Exception);

            var reader = new XmlDocument();
            reader.Load(document.CreateReader());
            // Pages are read the way the sheets read them: the first child's child nodes, with
            // page N at index N-1.
            XmlNodeList pages = reader.FirstChild.ChildNodes;
            Assert.Equal(2, pages.Count);
            for (int page = 1; page <= pages.Count; page++)
            {
                string background = pages[page - 1].Attributes["background"].Value;
                // Backgrounds are named <sheet>_<page>P, e.g. BC300_EN_KG_A4_1P for page 1, and
                // each needs a .png beside the XML.
                Assert.Equal(name + "_" + page + "P", background);
                Assert.True(File.Exists(Path.Combine(Folder, background + ".png")), background);
            }

            // A value may be a bare path or wrapped in {{ }}, and the regex strips the braces. A
            // dot-free name for which Analysis has a <name>05Year property is left out and not
            // resolved.
            var paths = document.Descendants().Attributes()
                .Where(a => a.Name.LocalName == "value" || a.Name.LocalName.StartsWith("boundary_"))
                .Select(a => Regex.Replace(a.Value, "^{{(.*)}}$", "$1"))
                .Where(path => path.Contains('.') || typeof(Analysis).GetProperty(path + "05Year") == null);
            foreach (string path in paths)
            {
                Type type = typeof(Analysis);
                // Each segment must be a public property of the previous segment's type, starting
                // from Analysis.
                foreach (string property in path.Split('.'))
                {
                    PropertyInfo info = type.GetProperty(property);
                    Assert.True(info != null, name + ": " + path);
                    type = info.PropertyType;
                }
            }
        }
    }
}
