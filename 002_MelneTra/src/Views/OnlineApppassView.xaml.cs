/*
 * Keeps each of the three "all" check boxes in step with the rows of its list. When the
 * DataContext changes, the handlers move from the old view model's three collections to the new
 * one's, and every binding is rebuilt once. After that, any change to one of the collections
 * rebuilds all three. Each rebuild is a two-way MultiBinding with one IsChecked binding per row,
 * combined by CheckBoxConverter.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using MelneTra.Utils;
using MelneTra.ViewModel;

namespace MelneTra.Views
{
    public partial class OnlineApppassView : UserControl
    {
        public OnlineApppassView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnlineApppassViewModel old = e.OldValue as OnlineApppassViewModel;
            if (old != null)
            {
                old.AppDatas.CollectionChanged -= RebindCheckAll;
                old.TunnelUrlDatas.CollectionChanged -= RebindCheckAll;
                old.TunnelGroupDatas.CollectionChanged -= RebindCheckAll;
            }
            OnlineApppassViewModel vm = e.NewValue as OnlineApppassViewModel;
            if (vm != null)
            {
                vm.AppDatas.CollectionChanged += RebindCheckAll;
                vm.TunnelUrlDatas.CollectionChanged += RebindCheckAll;
                vm.TunnelGroupDatas.CollectionChanged += RebindCheckAll;
            }
            // This runs even when the new DataContext is not an OnlineApppassViewModel, in which
            // case RebindCheckAll returns at once.
            RebindCheckAll(null, null);
        }

        /// <summary>
        /// Each list's "all" check box is bound, through CheckBoxConverter, to every row's
        /// IsChecked; the rows come and go, so the binding is made anew each time.
        /// </summary>
        private void RebindCheckAll(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnlineApppassViewModel vm = DataContext as OnlineApppassViewModel;
            if (vm == null) return;
            BindCheckAll(chk_AllApps, vm.AppDatas);
            BindCheckAll(chk_AllUrls, vm.TunnelUrlDatas);
            BindCheckAll(chk_AllGroups, vm.TunnelGroupDatas);
        }

        private static void BindCheckAll(CheckBox checkAll, IEnumerable rows)
        {
            MultiBinding binding = new MultiBinding() { Converter = new CheckBoxConverter(), Mode = BindingMode.TwoWay };
            foreach (object row in rows)
                binding.Bindings.Add(new Binding("IsChecked") { Source = row, Mode = BindingMode.TwoWay });
            // SetBinding replaces the box's previous binding, so rows that have left the list are
            // no longer counted.
            BindingOperations.SetBinding(checkAll, ToggleButton.IsCheckedProperty, binding);
        }
    }
}
