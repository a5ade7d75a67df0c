/*
 * Holds the items and inter-tab client for a Dragablz tab view, starting with either an empty
 * collection or the given items.
 */
using System.Collections.ObjectModel;
using Dragablz;

namespace Braledor.Manager.Views.AnalyzePage
{
    class AnalyzeContentModel
        {
            readonly ObservableCollection<HeaderedItemViewModel> _items;
            /// <summary>
            /// The field initializer runs before either constructor body, so both constructors get
            /// their own CustomInterTabClient.
            /// </summary>
            readonly IInterTabClient _interTabClient = new CustomInterTabClient();

            public AnalyzeContentModel()
            {
                _items = new ObservableCollection<HeaderedItemViewModel>();
            }

            public AnalyzeContentModel(params HeaderedItemViewModel[] items)
            {
                // The collection copies the array's elements, so later changes to the array are
                // not seen in Items.
                _items = new ObservableCollection<HeaderedItemViewModel>(items);
            }

            public ObservableCollection<HeaderedItemViewModel> Items => _items;
            public IInterTabClient InterTabClient => _interTabClient;

        }

}
