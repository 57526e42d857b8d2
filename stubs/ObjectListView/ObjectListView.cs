// Replacement for ObjectListView's ObjectListView (namespace BrightIdeasSoftware), written from
// the calls that QuotaClientUI and InterviewMocker make; NuGet serves no ObjectListView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// A ListView whose rows are model objects: each cell shows its column's aspect of the model,
    /// the check box shows the CheckedAspectName aspect, and edits are put back into the model.
    /// </summary>
    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum CellEditActivateMode
        {
            None,
            SingleClick,
            DoubleClick,
            F2Only
        }

        private readonly List<object> _objects = new List<object>();
        private bool _filling;
        private OLVListItem _editedItem;
        private OLVColumn _editedColumn;
        private OLVColumn _groupColumn;
        private SortOrder _groupOrder;
        private int _toolTipRow = -1;
        private int _toolTipColumn = -1;

        public ObjectListView()
        {
            View = View.Details;
        }

        public List<OLVColumn> AllColumns { get; set; } = new List<OLVColumn>();
        public CellEditActivateMode CellEditActivation { get; set; }
        public bool CellEditUseWholeCell { get; set; }
        public string CheckedAspectName { get; set; }
        public Func<OLVColumn, object, string> CellToolTipGetter { get; set; }
        public ToolTipControl CellToolTip { get; } = new ToolTipControl();
        public List<OLVGroup> OLVGroups { get; private set; } = new List<OLVGroup>();
        public TextBox CellEditor { get; private set; }

        /// <summary>
        /// Rows are built from the models, so the underlying ListView never runs in virtual mode.
        /// </summary>
        public new bool VirtualMode { get; set; }

        public IEnumerable Objects
        {
            get => _objects.ToList();
            set
            {
                _objects.Clear();
                if (value != null)
                    _objects.AddRange(value.Cast<object>());
                BuildList();
            }
        }

        public IList SelectedObjects => SelectedItems.Cast<OLVListItem>().Select(x => x.RowObject).ToList();

        public IList CheckedObjects => Items.Cast<OLVListItem>().Where(IsChecked).Select(x => x.RowObject).ToList();

        public void AddObject(object modelObject)
        {
            _objects.Add(modelObject);
            BuildList();
        }

        public void AddObjects(ICollection modelObjects)
        {
            _objects.AddRange(modelObjects?.Cast<object>() ?? new object[0]);
            BuildList();
        }

        public virtual void ClearObjects()
        {
            _objects.Clear();
            BuildList();
        }

        public void UpdateObject(object modelObject)
        {
            foreach (OLVListItem item in Items)
                if (Equals(item.RowObject, modelObject))
                    FillItem(item);
        }

        public override void Refresh()
        {
            foreach (OLVListItem item in Items)
                FillItem(item);
            base.Refresh();
        }

        /// <summary>
        /// Sorts the models by the sort column, then the secondary column, and groups the rows by
        /// the group column's text; SortOrder.None keeps the groups in order of first appearance.
        /// </summary>
        public void BuildGroups(OLVColumn groupByColumn, SortOrder groupByOrder, OLVColumn column, SortOrder order,
            OLVColumn secondaryColumn, SortOrder secondaryOrder)
        {
            var sorted = _objects.OrderBy(x => 0);
            foreach (var (sortColumn, sortOrder) in new[] { (column, order), (secondaryColumn, secondaryOrder) })
            {
                if (sortColumn == null || sortOrder == SortOrder.None)
                    continue;
                sorted = sortOrder == SortOrder.Ascending
                    ? sorted.ThenBy(x => sortColumn.GetValue(x), Comparer<object>.Default)
                    : sorted.ThenByDescending(x => sortColumn.GetValue(x), Comparer<object>.Default);
            }
            var models = sorted.ToList();
            _objects.Clear();
            _objects.AddRange(models);
            _groupColumn = groupByColumn;
            _groupOrder = groupByOrder;
            BuildList();
        }

        public void AutoResizeColumns()
        {
            foreach (var column in Columns.OfType<OLVColumn>())
            {
                var width = TextRenderer.MeasureText(column.Text, Font).Width;
                foreach (OLVListItem item in Items)
                    width = Math.Max(width, TextRenderer.MeasureText(item.SubItems[column.Index].Text, Font).Width);
                column.Width = width + 16;
                column.ClampWidth();
            }
        }

        /// <summary>
        /// Opens a text editor over the cell when its column is editable.
        /// </summary>
        public void EditSubItem(OLVListItem item, int subItemIndex)
        {
            if (!(Columns[subItemIndex] is OLVColumn column) || !column.IsEditable)
                return;
            CancelCellEdit();
            var bounds = item.SubItems[subItemIndex].Bounds;
            if (subItemIndex == 0 && Columns.Count > 1)
                bounds.Width = Columns[0].Width;
            var text = column.GetValue(item.RowObject)?.ToString() ?? string.Empty;
            if (!CellEditUseWholeCell)
                bounds.Width = Math.Min(bounds.Width, TextRenderer.MeasureText(text, Font).Width + 20);
            _editedItem = item;
            _editedColumn = column;
            // This is always a TextBox, unlike ObjectListView, which picks the editor from the
            // aspect's type through its EditorRegistry.
            CellEditor = new TextBox { Bounds = bounds, Text = text, Font = Font };
            CellEditor.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                    FinishCellEdit();
                else if (e.KeyCode == Keys.Escape)
                    CancelCellEdit();
            };
            CellEditor.LostFocus += (sender, e) => FinishCellEdit();
            Controls.Add(CellEditor);
            CellEditor.Focus();
        }

        /// <summary>
        /// Converts the typed text to the aspect's type (an int for int columns) and puts it into
        /// the model; text that does not convert is dropped. The row is then redrawn.
        /// </summary>
        public void FinishCellEdit()
        {
            var editor = CellEditor;
            if (editor == null)
                return;
            try
            {
                var model = _editedItem.RowObject;
                _editedColumn.PutValue(model, Convert.ChangeType(editor.Text, _editedColumn.GetValueType(model), CultureInfo.CurrentCulture));
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
            }
            CancelCellEdit();
        }

        public void CancelCellEdit()
        {
            var editor = CellEditor;
            if (editor == null)
                return;
            CellEditor = null;
            Controls.Remove(editor);
            editor.Dispose();
            FillItem(_editedItem);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected virtual IEnumerable<object> DisplayedObjects => _objects;

        protected virtual string CellText(object model, int columnIndex, OLVColumn column) => column.GetStringValue(model);

        /// <summary>
        /// A click on a cell; returns true when the click was used and no editor should open.
        /// </summary>
        protected virtual bool CellClicked(OLVListItem item, int columnIndex) => false;

        protected void BuildList()
        {
            CancelCellEdit();
            BeginUpdate();
            Items.Clear();
            Groups.Clear();
            OLVGroups = new List<OLVGroup>();
            var items = DisplayedObjects.Select(x => new OLVListItem(x)).ToList();
            foreach (var item in items)
                FillItem(item);
            if (_groupColumn != null)
            {
                var groups = items.GroupBy(x => _groupColumn.GetStringValue(x.RowObject));
                if (_groupOrder == SortOrder.Ascending)
                    groups = groups.OrderBy(x => x.Key);
                else if (_groupOrder == SortOrder.Descending)
                    groups = groups.OrderByDescending(x => x.Key);
                foreach (var group in groups)
                {
                    var olvGroup = new OLVGroup(group.Key);
                    olvGroup.Items.AddRange(group);
                    OLVGroups.Add(olvGroup);
                    var listViewGroup = new ListViewGroup(group.Key);
                    Groups.Add(listViewGroup);
                    foreach (var item in group)
                        item.Group = listViewGroup;
                }
            }
            _filling = true;
            Items.AddRange(items.ToArray());
            _filling = false;
            EndUpdate();
        }

        private bool IsChecked(OLVListItem item) =>
            CheckedAspectName == null ? item.Checked : true.Equals(Aspect.Get(item.RowObject, CheckedAspectName));

        private void FillItem(OLVListItem item)
        {
            if (item == null)
                return;
            var columns = Columns.OfType<OLVColumn>().ToList();
            for (var i = 0; i < columns.Count; i++)
            {
                var text = CellText(item.RowObject, i, columns[i]);
                if (i < item.SubItems.Count)
                    item.SubItems[i].Text = text;
                else
                    item.SubItems.Add(text);
            }
            _filling = true;
            item.Checked = IsChecked(item);
            _filling = false;
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            if (!_filling && CheckedAspectName != null && e.Item is OLVListItem item)
                Aspect.Set(item.RowObject, CheckedAspectName, item.Checked);
            base.OnItemChecked(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var hit = HitTest(e.Location);
            if (!(hit.Item is OLVListItem item) || hit.SubItem == null)
                return;
            var index = item.SubItems.IndexOf(hit.SubItem);
            // Only SingleClick opens an editor here. DoubleClick and F2Only never do, unlike
            // ObjectListView, which opens the editor on a double click or on F2 in those modes.
            if (!CellClicked(item, index) && CellEditActivation == CellEditActivateMode.SingleClick)
                EditSubItem(item, index);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (CellToolTipGetter == null)
                return;
            var hit = HitTest(e.Location);
            var item = hit.Item as OLVListItem;
            var index = item == null || hit.SubItem == null ? -1 : item.SubItems.IndexOf(hit.SubItem);
            if (item?.Index == _toolTipRow && index == _toolTipColumn)
                return;
            _toolTipRow = item?.Index ?? -1;
            _toolTipColumn = index;
            var text = index < 0 ? null : CellToolTipGetter(Columns[index] as OLVColumn, item.RowObject);
            if (string.IsNullOrEmpty(text))
                CellToolTip.Hide(this);
            else
            {
                CellToolTip.ShownText = text;
                CellToolTip.Show(text, this, e.X + 12, e.Y + 20);
            }
        }
    }

    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object rowObject)
        {
            RowObject = rowObject;
        }

        public object RowObject { get; }
    }

    public class OLVGroup
    {
        public OLVGroup(string header)
        {
            Header = header;
        }

        public string Header { get; }
        public List<OLVListItem> Items { get; } = new List<OLVListItem>();
    }

    /// <summary>
    /// The cell tool tip, drawn in its own Font.
    /// </summary>
    public class ToolTipControl : ToolTip
    {
        public ToolTipControl()
        {
            OwnerDraw = true;
            Popup += (sender, e) =>
                e.ToolTipSize = TextRenderer.MeasureText(ShownText ?? string.Empty, Font) + new Size(8, 8);
            Draw += (sender, e) =>
            {
                e.DrawBackground();
                e.DrawBorder();
                TextRenderer.DrawText(e.Graphics, e.ToolTipText, Font, e.Bounds, SystemColors.InfoText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            };
        }

        public Font Font { get; set; } = SystemFonts.DefaultFont;

        internal string ShownText { get; set; }
    }
}
