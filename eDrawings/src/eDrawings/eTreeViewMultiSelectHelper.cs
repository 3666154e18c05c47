/*
 * Finds a data item in a multi-select tree, expanding nodes so that their containers get
 * generated, then selects or deselects the matching container and keeps the tree's SelectedItems
 * and SelectedTreeViewItems lists in step. SelectDelectItem stores the tree in a static field and
 * starts the search; ExpandAndSelectItem reads that field, so it has to be entered through
 * SelectDelectItem. Each level's direct items are checked first, then each child is searched in
 * turn. Where a child's containers are not generated yet, that part of the search finishes later
 * in a StatusChanged handler, and its result does not reach the caller.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System;
using System.Collections.Generic;

namespace eDrawings
{
    public class eTreeViewMultiSelectHelper
    {
        /// <summary>
        /// A shared static target for the selection bookkeeping; a later call with another tree
        /// replaces it, including for any deferred search still pending.
        /// </summary>
        public static eTreeViewMultiSelect Tree_Components;
        public static void SelectDelectItem(eTreeViewMultiSelect treeView, object item, bool select = true)
        {
            Tree_Components = treeView;
            ExpandAndSelectItem(treeView, item, select);
        }

        /// <summary>
        ///   Expands the container and its children until an item is found.
        /// </summary>
        /// <returns>True if item is found</returns>
        private static bool ExpandAndSelectItem(ItemsControl parentContainer, object itemToSelect, bool select = true)
        {
            foreach (var item in parentContainer.Items)
            {
                // ContainerFromItem returns null for items whose containers do not exist yet, so
                // such items cannot match here even if equal; the second pass expands their
                // parents to create them.
                eTreeViewItemMultiSelect viewItem = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as eTreeViewItemMultiSelect;
                //如果找到TreeView的子节点，就进行选择
                if (item.Equals(itemToSelect) && viewItem != null)
                {

                    // Selection changes only when the state differs, yet a match returns true
                    // either way, so a repeated select does not add the container to the lists
                    // twice.
                    if (select && !viewItem.IsSelected)
                    {
                        viewItem.IsSelected = select;
                        Tree_Components.SelectedItems.Add(viewItem);
                        Tree_Components.SelectedTreeViewItems.Add(viewItem);
                        viewItem.BringIntoView();
                        viewItem.Focus();
                    }
                    else if (!select && viewItem.IsSelected)
                    {
                        viewItem.IsSelected = select;
                        Tree_Components.SelectedItems.Remove(viewItem);
                        Tree_Components.SelectedTreeViewItems.Remove(viewItem);
                        viewItem.Focus();
                    }
                    return true;
                }
            }


            //递归加载树节点操作
            foreach (var item in parentContainer.Items)
            {
                eTreeViewItemMultiSelect currentContainer = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as eTreeViewItemMultiSelect;
                if (null != currentContainer)
                {
                    // The starting expansion state, restored below if the item is not found under
                    // this node.
                    bool isExpanded = currentContainer.IsExpanded;
                    ComponentNode myComponentNode = null;
                    if (item is ComponentNode) //如果这个item实体是一个组件节点，那么就把实体的属性转化为myComponentNode
                    {
                        myComponentNode = (ComponentNode)currentContainer.Header;

                        if (!currentContainer.HasItems) //如果这个treeview节点没有子节点
                        {
                            if (myComponentNode!=null && myComponentNode.isAssembly) //组件是个父组件(装配体)
                            {
                                // Expanding and calling UpdateLayout makes the assembly generate
                                // its child containers now; isExpanded is set to false so the node
                                // collapses again if the search fails there.
                                currentContainer.IsExpanded = true;
                                currentContainer.UpdateLayout();
                                isExpanded = false;
                            }
                        }
                        //如果该组件节点是装配体，且已经加载
                        else if (myComponentNode != null && myComponentNode.isAssembly && !myComponentNode.IsExpanded)
                        {
                            currentContainer.IsExpanded = true;
                            currentContainer.UpdateLayout();
                            isExpanded = false;
                        }
                    }

                    // Every generated container is expanded before its subtree is searched; nodes
                    // that do not lead to the item are collapsed back below.
                    currentContainer.IsExpanded = true;

                    if (currentContainer.ItemContainerGenerator.Status !=
                        System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                    {
                        // The handler removes itself after the StatusChanged that reports
                        // ContainersGenerated, so the deferred search runs once; meanwhile the
                        // loop moves on to the next sibling.
                        EventHandler eh = null;
                        eh = delegate
                        {
                            if (currentContainer.ItemContainerGenerator.Status ==
                                System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                            {
                                if (!ExpandAndSelectItem(currentContainer, itemToSelect, select)) //递归
                                {
                                    // After a failed deferred search the node is left expanded
                                    // when selecting and collapsed when deselecting.
                                    currentContainer.IsExpanded = select;
                                }
                                currentContainer.ItemContainerGenerator.StatusChanged -= eh;
                            }
                        };
                        currentContainer.ItemContainerGenerator.StatusChanged += eh;


                    }
                    else if (!ExpandAndSelectItem(currentContainer, itemToSelect, select)) //递归未找到，则恢复展开状态
                    {
                        currentContainer.IsExpanded = isExpanded;
                        if (myComponentNode != null)
                        {
                            myComponentNode.IsExpanded = isExpanded;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            // False is also returned when a pending deferred search may still find the item.
            return false;
        }
    }
}
