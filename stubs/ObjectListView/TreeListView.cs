// Replacement for ObjectListView's TreeListView (namespace BrightIdeasSoftware), written from the
// calls that QuotaClientUI makes; NuGet serves no ObjectListView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// An ObjectListView whose objects are roots of a tree: a model that CanExpandGetter accepts
    /// expands, by a click on its first cell, to the children that ChildrenGetter gives.
    /// </summary>
    public class TreeListView : ObjectListView
    {
        public TreeListView()
        {
            TreeModel = new Tree(this);
        }

        public Func<object, bool> CanExpandGetter { get; set; }
        public Func<object, IEnumerable> ChildrenGetter { get; set; }
        public Tree TreeModel { get; }

        public override void ClearObjects()
        {
            TreeModel.Branches.Clear();
            base.ClearObjects();
        }

        public void Expand(object model) => SetExpanded(model, true);

        public void ExpandAll()
        {
            var pending = new Stack<Branch>(Objects.Cast<object>().Select(TreeModel.BranchOf));
            while (pending.Count > 0)
            {
                var branch = pending.Pop();
                branch.IsExpanded = branch.CanExpand;
                if (branch.IsExpanded)
                    foreach (var child in branch.Children)
                        pending.Push(child);
            }
            BuildList();
        }

        private void SetExpanded(object model, bool expanded)
        {
            var branch = TreeModel.GetBranch(model);
            if (branch == null || !branch.CanExpand)
                return;
            branch.IsExpanded = expanded;
            BuildList();
        }

        protected override IEnumerable<object> DisplayedObjects =>
            Objects.Cast<object>().SelectMany(x => VisibleModels(TreeModel.BranchOf(x)));

        private static IEnumerable<object> VisibleModels(Branch branch)
        {
            yield return branch.Model;
            if (branch.IsExpanded)
                foreach (var model in branch.Children.SelectMany(VisibleModels))
                    yield return model;
        }

        protected override string CellText(object model, int columnIndex, OLVColumn column)
        {
            var text = base.CellText(model, columnIndex, column);
            var branch = TreeModel.GetBranch(model);
            if (columnIndex != 0 || branch == null)
                return text;
            // The indent and glyph go into the first cell's text, unlike TreeListView, which draws
            // them with its renderer and leaves the text alone.
            var glyph = branch.CanExpand ? (branch.IsExpanded ? "- " : "+ ") : "  ";
            return new string(' ', 4 * branch.Ancestors.Count()) + glyph + text;
        }

        protected override bool CellClicked(OLVListItem item, int columnIndex)
        {
            var branch = TreeModel.GetBranch(item.RowObject);
            if (columnIndex != 0 || branch == null || !branch.CanExpand)
                return false;
            SetExpanded(branch.Model, !branch.IsExpanded);
            return true;
        }

        public class Tree
        {
            internal readonly Dictionary<object, Branch> Branches = new Dictionary<object, Branch>(new ReferenceComparer());

            internal Tree(TreeListView treeView)
            {
                TreeView = treeView;
            }

            public TreeListView TreeView { get; }

            /// <summary>
            /// The branch of a model that has been shown as a root or as a child; null otherwise.
            /// </summary>
            public Branch GetBranch(object model) =>
                model != null && Branches.TryGetValue(model, out var branch) ? branch : null;

            internal Branch BranchOf(object root) => GetBranch(root) ?? Add(root, null);

            internal Branch Add(object model, Branch parent) => Branches[model] = new Branch(this, model, parent);
        }

        public class Branch
        {
            private readonly Tree _tree;
            private List<Branch> _children;

            internal Branch(Tree tree, object model, Branch parent)
            {
                _tree = tree;
                Model = model;
                ParentBranch = parent;
            }

            public object Model { get; }
            public Branch ParentBranch { get; }
            public bool IsExpanded { get; set; }
            public bool CanExpand => _tree.TreeView.CanExpandGetter?.Invoke(Model) ?? false;

            /// <summary>
            /// From the parent up to the root.
            /// </summary>
            public IEnumerable<Branch> Ancestors
            {
                get
                {
                    for (var branch = ParentBranch; branch != null; branch = branch.ParentBranch)
                        yield return branch;
                }
            }

            public List<Branch> Children => _children ?? (_children =
                (_tree.TreeView.ChildrenGetter?.Invoke(Model) ?? new object[0]).Cast<object>()
                .Select(x => _tree.Add(x, this)).ToList());
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
