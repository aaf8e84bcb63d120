using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace DragPanelControl.Tests
{
    public class TemplateTests
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        // DragPanel's empty catch blocks hide a missing part, so every GetTemplateChild("Name") as Type
        // in the code must meet an element of that Type named Name in the default template.
        [Fact]
        public void EveryPartTheCodeLooksUpIsInTheTemplateWithItsType()
        {
            string code = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DragPanel.cs"));
            XElement template = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Generic.xaml"))
                .Descendants().Single(e => e.Name.LocalName == "ControlTemplate");

            var lookups = Regex.Matches(code, @"GetTemplateChild\(""(\w+)""\)\s*as\s+(\w+)")
                .Select(m => (Name: m.Groups[1].Value, Type: m.Groups[2].Value)).Distinct().ToList();
            Assert.NotEmpty(lookups);

            var missing = lookups.Where(part => !template.Descendants().Any(e =>
                e.Name.LocalName == part.Type && (string)e.Attribute(Xaml + "Name") == part.Name));
            Assert.Empty(missing);
        }
    }
}
