/*
 * Builds one DevExpress toolbar from the BarModel sections of a list view model. Assigning
 * ViewModel subscribes to its ToolbarCreated event and rebuilds at once, and every later
 * ToolbarCreated rebuilds again. Each rebuild first detaches the CanExecuteChanged handlers of the
 * previous items, then clears the bar and recreates its items, so repeated rebuilds neither
 * duplicate items nor leave commands updating removed ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraBars;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.UI.Common.WinControls
{
    /// <summary>
    /// Панель инструментов по Bars модели списка: подписи, значки, доступность, группы — выпадающими кнопками.
    /// Перестраивается заново (без повторов) каждый раз, когда модель сообщает, что панель создана.
    /// </summary>
    public class DataBarManager : BarManager
    {
        private IAbstractDataViewModel _viewModel;
        private IEnumerable<BarModel> _bars;
        /// <summary>
        /// One unsubscribe action per created item, including nested group items; all of them run
        /// at the start of the next rebuild.
        /// </summary>
        private readonly List<Action> _detach = new List<Action>();

        public IAbstractDataViewModel ViewModel
        {
            set
            {
                // Unsubscribing from the previous model stops a replaced model from rebuilding
                // this toolbar.
                if (_viewModel != null) _viewModel.ToolbarCreated -= OnToolbarCreated;
                _viewModel = value;
                if (value != null) value.ToolbarCreated += OnToolbarCreated;
                // Assigning BarsCollection triggers the first rebuild. A null model leaves the bar
                // empty.
                BarsCollection = value?.Bars;
            }
        }

        public IEnumerable<BarModel> BarsCollection
        {
            set
            {
                _bars = value;
                Rebuild();
            }
        }

        private void OnToolbarCreated(object sender, EventArgs e)
        {
            Rebuild();
        }

        private void Rebuild()
        {
            foreach (var detach in _detach) detach();
            _detach.Clear();
            if (Bars.Count == 0)
            {
                // The bar is created only when there are sections to show; after that it is reused
                // and cleared.
                if (_bars == null || !_bars.Any()) return;
                Bars.Add(new Bar { BarName = "Toolbox", Text = "Toolbox" });
            }
            var bar = Bars[0];
            bar.ClearItems();
            // With no sections, an existing bar stays on screen, empty.
            if (_bars == null) return;
            bool firstModel = true;
            // The loop runs over a copy of the section list.
            foreach (var model in _bars.ToList())
            {
                bool beginGroup = !firstModel;
                foreach (var command in model.Commands)
                {
                    // A separator precedes the first command of every section after the first, and
                    // every parent command of type Form. For example, sections [A, B] and [C] give
                    // A, B | C.
                    bar.AddItem(CreateItem(command), beginGroup || command is MyParentCommand parent && parent.Type == MyParentCommandType.Form);
                    beginGroup = false;
                }
                firstModel = false;
            }
        }

        private BarItem CreateItem(MyCommand command)
        {
            BarItem item;
            if (command is MyGroupCommand group)
            {
                var sub = new BarSubItem();
                // Children are built by the same method, so nested groups work and every child's
                // handler is recorded in _detach.
                foreach (var child in group.Commands) sub.AddItem(CreateItem(child));
                item = sub;
            }
            else
            {
                item = new BarButtonItem();
                item.ItemClick += (s, e) => command.Execute(null);
            }
            item.Caption = command.Caption;
            // The small glyph is preferred; the large one is used only when there is no small one.
            item.Glyph = command.SmallGlyph ?? command.LargeGlyph;
            item.Enabled = command.IsEnabled;
            EventHandler changed = (s, e) => item.Enabled = command.IsEnabled;
            // The handler keeps the item's Enabled state in step with the command's IsEnabled
            // after the toolbar is built.
            command.CanExecuteChanged += changed;
            _detach.Add(() => command.CanExecuteChanged -= changed);
            return item;
        }
    }
}
