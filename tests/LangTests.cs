using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace SIMULTAN.Tests
{
    public class LangTests
    {
        [Fact]
        public void EveryTextIsSet()
        {
            var missing = typeof(Lang).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(x => x.PropertyType == typeof(string) && x.GetValue(null) == null)
                .Select(x => x.Name).ToList();
            Assert.Empty(missing);
        }

        [Fact]
        public void FormatsTakeTheArgumentsTheirCallersPass()
        {
            // Shown texts that ask for more arguments than their callers pass, and a hidden one with two callers
            Assert.Equal("a", string.Format(Lang.SIM_GENERAL_COPY_NAME_FORMAT, "a"));
            Assert.Equal("a_1", string.Format(Lang.SIM_GENERAL_COPY_NAME_COLLISITON_FORMAT, "a", 1));
            Assert.Equal("Node", string.Format(Lang.GEO_GEOREF_VERTEX_FORMAT, "Node", 3).Split(',')[0]);
            Assert.Equal("CM_SIMNW_PORTNAME_FORMAT_IN_COLLISION 2", string.Format(Lang.CM_SIMNW_PORTNAME_FORMAT_IN_COLLISION, 2));

            // Default names are probed with 0, 1, 2... until one is free, so each index gives another name
            foreach (var format in new[] { Lang.CM_DEFAULT_CALC_NAME, Lang.CM_MV_NEW_MVT_NAME_FORMAT, Lang.CM_MV_NEW_MVF_NAME_FORMAT,
                Lang.CM_MV_NEW_MVBT_NAME_FORMAT, Lang.CM_COMPONENT_NEW_NAME_COLLISION, Lang.CM_NETWORK_NEW_NAME_COLLISION })
                Assert.NotEqual(string.Format(format, 0), string.Format(format, 1));
            Assert.NotEqual(string.Format(Lang.TX_TAXONOMY_ENTRY_DEFAULT_KEY_FORMAT, "key", 1), string.Format(Lang.TX_TAXONOMY_ENTRY_DEFAULT_KEY_FORMAT, "key", 2));
        }

        [Fact]
        public void TextsFitTheirUse()
        {
            // The license page parses a FlowDocument and fills the list named BruTileAttribution
            var license = XDocument.Parse(Lang.license).Root;
            XNamespace presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            Assert.Equal(presentation + "FlowDocument", license.Name);
            Assert.Equal("BruTileAttribution", (string)license.Element(presentation + "List").Attribute("Name"));

            // The import dialog puts the label before the patterns: descriptions and patterns alternate
            Assert.Equal(4, string.Format("{0}|{1}|{2}", Lang.GEO_IMPORTER_ALL_SUPPORTED, "*.obj", "OBJ|*.obj").Split('|').Length);

            // The save message shows the time
            Assert.Equal("13:05:09", new DateTime(2020, 1, 2, 13, 5, 9).ToString(Lang.GEO_TIME_FORMAT));
        }
    }
}
