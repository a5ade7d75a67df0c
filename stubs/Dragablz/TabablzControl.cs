// Stand-in for Dragablz: TabablzControl as a plain tab control (no dragging tabs out or around, so the headers'
// order is the items' order), and the tab view-model types the program names.
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://dragablz.net/winfx/xaml/dragablz", "Dragablz")]
[assembly: XmlnsPrefix("http://dragablz.net/winfx/xaml/dragablz", "dragablz")]

namespace Dragablz
{
    public class TabablzControl : TabControl
    {
        /// <summary>The tab headers (the tabs' containers) in the order they are shown.</summary>
        public IEnumerable<TabItem> GetOrderedHeaders()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                var header = Items[i] as TabItem ?? ItemContainerGenerator.ContainerFromIndex(i) as TabItem;
                if (header != null) yield return header;
            }
        }
    }

    /// <summary>Gives windows for tabs torn out of a TabablzControl (the stand-in tears none out).</summary>
    public interface IInterTabClient
    {
    }

    /// <summary>A tab as a view model, for a TabablzControl bound to a collection of them.</summary>
    public class HeaderedItemViewModel
    {
    }
}
