/*
 * Shows nine video viewports in a three-by-three table. Callers can switch among layouts that show
 * one, two, four, six or nine of them, maximize one viewport to fill the control, and keep track
 * of one selected viewport. After the designer builds the table, the constructor gathers the views
 * into a list ordered by name and subscribes to their events. Clicks and drops move the selection,
 * double-clicks swap between the grid and one maximized view, and the other view events are
 * re-raised through this control's own events. SetLayoutMode and the maximize state decide which
 * views the lookup methods treat as visible or selected.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VideoClient.UserControls.Viewport;
using VideoClient.ViewModels;

#endregion

namespace VideoClient.UserControls
{
    public partial class ViewportLayoutUserControl : UserControl
    {
        #region Fields

        /// <summary>
        /// All nine views in name order, which is also row-by-row cell order, so index 0 is the
        /// top-left cell, index 3 starts the middle row and index 8 is bottom-right. SetLayoutMode
        /// relies on these fixed indexes.
        /// </summary>
        private List<ViewportUserControl> viewportList;

        /// <summary>
        /// Non-null only while one view is maximized. That view is then a direct child of this
        /// control instead of a cell in the table.
        /// </summary>
        public ViewportUserControl maxmizedViewport;
        /// <summary>
        /// Cell the maximized view came from, saved so RestoreMaxmizedViewport can put it back in
        /// the same place.
        /// </summary>
        private int maxmizedViewportColumn;
        private int maxmizedViewportRow;

        #endregion

        #region Properties

        public event Action<ViewportUserControl> ViewportButtonCloseClick = null;
        public event Action<ViewportUserControl, IPCameraViewModel> ViewportDropAction = null;
        public event Action<ViewportUserControl> MaxViewportDoubleClick = null;
        /// <summary>
        /// Carries the view and a flag the view passes along; this control forwards both unchanged.
        /// </summary>
        public event Action<ViewportUserControl, bool> OnRefresh = null;
        public event Action<ViewportUserControl, IPCameraViewModel> PasswordOK = null;

        /// <summary>
        /// Holds every view, visible or hidden, in the same order as viewportList.
        /// </summary>
        public IEnumerable<ViewportUserControl> ViewportList
        {
            get { return viewportList; }
        }

        private LayoutModeEnum layoutMode;

        public LayoutModeEnum LayoutMode
        {
            get { return layoutMode; }
        }

        /// <summary>
        /// Mode that was in force before the latest SetLayoutMode call.
        /// </summary>
        private LayoutModeEnum layoutOldMode;

        #endregion
        public ViewportLayoutUserControl()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it reads the views the designer has just
            // put into the table.
            InitializeUserControl();
        }

        #region Methods

        private void InitializeUserControl()
        {
            // Cast throws if the table holds anything but ViewportUserControl. The names differ in
            // one final digit, so sorting gives viewportUserControl1 to 9 in order. A two-digit
            // name such as viewportUserControl10 would sort between 1 and 2 and shift every index
            // after it.
            viewportList =
                TableLayoutPanelViewportList.Controls.Cast<ViewportUserControl>().OrderBy(v => v.Name).ToList();

            // Each handler receives the view that raised the event, so one set of handlers serves
            // all nine views.
            foreach (ViewportUserControl vp in this.TableLayoutPanelViewportList.Controls)
            {
                vp.MouseLeftClick += Viewport_MouseLeftClick;
                vp.MouseLeftDoubleClick += Viewport_MouseLeftDoubleClick;
                vp.ButtonCloseClick += Viewport_ButtonCloseClick;


                vp.ViewDropAction += vp_ViewDropAction;
                vp.OnRefresh += vp_OnRefresh;
                vp.PasswordOK += vp_PasswordOK;
            }
        }


        /// <summary>
        /// Like the other Notify methods, raises the event only when it has at least one
        /// subscriber.
        /// </summary>
        private void NotifyDropAction(ViewportUserControl viewportControl, IPCameraViewModel ipCamera)
        {
            if (ViewportDropAction != null)
            {
                ViewportDropAction(viewportControl, ipCamera);
            }
        }

        private void NotifyMaxViewportDoubleClick(ViewportUserControl viewport)
        {
            if (MaxViewportDoubleClick != null)
            {
                MaxViewportDoubleClick(viewport);
            }
        }

        private void NotifyOnRefresh(ViewportUserControl viewport, bool isSleep)
        {
            if (OnRefresh != null)
            {
                OnRefresh(viewport, isSleep);
            }
        }

        private void NotifyPasswordOK(ViewportUserControl selectedViewport, IPCameraViewModel selected)
        {
            if (PasswordOK != null)
            {
                PasswordOK(selectedViewport, selected);
            }
        }

        /// <summary>
        /// While a view is maximized, that view counts as selected whatever its flag says.
        /// Otherwise returns the first visible view with the selected flag, or null if no visible
        /// view has it.
        /// </summary>
        public ViewportUserControl GetSelectedViewport()
        {
            if (maxmizedViewport != null)
            {
                return maxmizedViewport;
            }
            return viewportList.Where(v => v.IsVisible).FirstOrDefault(a => a.IsSelected);
        }

        /// <summary>
        /// Picks the view where a new stream should go. A selected view that is visible and Closed
        /// wins; otherwise the first visible Closed view in cell order is returned. For example, in
        /// Quad mode with index 1 selected and playing and index 0 Closed, index 0 is returned.
        /// Returns null when every visible view is busy, and the maximized view whatever its
        /// status.
        /// </summary>
        public ViewportUserControl GetSelectedNextViewport()
        {
            if (maxmizedViewport != null)
            {
                return maxmizedViewport;
            }

            IEnumerable<ViewportUserControl> visibleViewports = viewportList.Where(v => v.IsVisible);
            ViewportUserControl selectedViewport = visibleViewports.FirstOrDefault(v => v.IsSelected);
            if (selectedViewport != null && selectedViewport.Status == ViewportStatusEnum.Closed)
            {
                return selectedViewport;
            }
            ViewportUserControl nextIdleViewport = visibleViewports.FirstOrDefault(v => v.Status == ViewportStatusEnum.Closed);

            return nextIdleViewport;
        }

        /// <summary>
        /// Unlike GetSelectedNextViewport, also returns hidden views, so in Single mode it can
        /// return index 1 when index 0 is busy.
        /// </summary>
        public ViewportUserControl GetNextIdleViewport()
        {
            return viewportList.FirstOrDefault(a => a.Status == ViewportStatusEnum.Closed);
        }

        public void SelectViewport(ViewportUserControl vp)
        {
            // The flag is looked up on every view, hidden ones included: SetLayoutMode hides views
            // before it moves the selection, and a hidden view must not keep its flag.
            ViewportUserControl selectedVP = viewportList.FirstOrDefault(v => v.IsSelected);
            // Only the first flagged view is cleared, which keeps the rule that at most one view
            // is selected as long as every change goes through here. Reselecting the same view
            // leaves its flag on.
            if (selectedVP != null && !ReferenceEquals(selectedVP, vp))
            {
                selectedVP.IsSelected = false;
            }
            vp.IsSelected = true;
        }

        /// <summary>
        /// Clears every flag, so GetSelectedViewport returns null afterwards unless a view is
        /// maximized.
        /// </summary>
        public void SetViewportListUnSelected()
        {
            foreach (ViewportUserControl vp in viewportList)
            {
                vp.IsSelected = false;
            }
        }

        public void MaxmizedViewport(ViewportUserControl vp)
        {
            // vp takes the selection flag from the previously selected view.
            this.SelectViewport(vp);
            // Cell position must be read before the view leaves the table, since GetColumn and
            // GetRow only know children of the table.
            this.maxmizedViewportColumn = this.TableLayoutPanelViewportList.GetColumn(vp);
            this.maxmizedViewportRow = this.TableLayoutPanelViewportList.GetRow(vp);

            // Removing the whole table takes every other view off screen, and the view is docked
            // to fill, so it then covers the control inside the 6-pixel padding. Callers check
            // maxmizedViewport first; a second call would overwrite the saved cell.
            this.TableLayoutPanelViewportList.Controls.Remove(vp);
            this.Controls.Remove(this.TableLayoutPanelViewportList);
            this.Controls.Add(vp);
            this.Padding = new Padding(6);

            this.maxmizedViewport = vp;
        }

        public void RestoreMaxmizedViewport()
        {
            // Returns at once when nothing is maximized, so it is harmless to call at any time.
            if (this.maxmizedViewport == null)
            {
                return;
            }
            this.Controls.Remove(this.maxmizedViewport);
            // Puts the view back at the saved column and row before the table itself returns, then
            // drops the border padding that maximizing added.
            this.TableLayoutPanelViewportList.Controls.Add(this.maxmizedViewport, maxmizedViewportColumn, maxmizedViewportRow);
            this.Controls.Add(this.TableLayoutPanelViewportList);
            this.Padding = Padding.Empty;

            this.maxmizedViewport = null;
        }

        /// <summary>
        /// Column and row percentages are relative, so a 0 entry collapses that track and the
        /// others share the space. For example, Quad uses 50/50/0 in both directions and shows
        /// indexes 0, 1, 3 and 4, the top-left two-by-two block. Every case except Nine then
        /// selects index 0 when no view it shows is selected.
        /// </summary>
        public void SetLayoutMode(LayoutModeEnum layoutMode)
        {
            this.layoutOldMode = this.LayoutMode;
            this.layoutMode = layoutMode;

            // The table stays hidden with layout suspended while all styles and flags change, so
            // it repaints once with the final layout.
            this.TableLayoutPanelViewportList.SuspendLayout();
            this.TableLayoutPanelViewportList.Visible = false;

            // A value with no matching case still records the new mode but leaves styles,
            // visibility and selection unchanged.
            switch (layoutMode)
            {
                case LayoutModeEnum.Single:
                    this.TableLayoutPanelViewportList.RowStyles[0].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[0].Height = 100;
                    this.TableLayoutPanelViewportList.RowStyles[1].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[1].Height = 0;
                    this.TableLayoutPanelViewportList.RowStyles[2].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[2].Height = 0;
                    this.TableLayoutPanelViewportList.ColumnStyles[0].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[0].Width = 100;
                    this.TableLayoutPanelViewportList.ColumnStyles[1].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[1].Width = 0;
                    this.TableLayoutPanelViewportList.ColumnStyles[2].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[2].Width = 0;
                    this.viewportList[0].IsVisible = true;
                    this.viewportList[1].IsVisible = false;
                    this.viewportList[2].IsVisible = false;
                    this.viewportList[3].IsVisible = false;
                    this.viewportList[4].IsVisible = false;
                    this.viewportList[5].IsVisible = false;
                    this.viewportList[6].IsVisible = false;
                    this.viewportList[7].IsVisible = false;
                    this.viewportList[8].IsVisible = false;
                    // SelectViewport also clears a flag left on a view this mode has just hidden.
                    if (!this.viewportList[0].IsSelected)
                    {
                        this.SelectViewport(this.viewportList[0]);
                    }
                    break;
                case LayoutModeEnum.Double:
                    this.TableLayoutPanelViewportList.RowStyles[0].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[0].Height = 100;
                    this.TableLayoutPanelViewportList.RowStyles[1].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[1].Height = 0;
                    this.TableLayoutPanelViewportList.RowStyles[2].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[2].Height = 0;
                    this.TableLayoutPanelViewportList.ColumnStyles[0].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[0].Width = 50;
                    this.TableLayoutPanelViewportList.ColumnStyles[1].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[1].Width = 50;
                    this.TableLayoutPanelViewportList.ColumnStyles[2].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[2].Width = 0;
                    this.viewportList[0].IsVisible = true;
                    this.viewportList[1].IsVisible = true;
                    this.viewportList[2].IsVisible = false;
                    this.viewportList[3].IsVisible = false;
                    this.viewportList[4].IsVisible = false;
                    this.viewportList[5].IsVisible = false;
                    this.viewportList[6].IsVisible = false;
                    this.viewportList[7].IsVisible = false;
                    this.viewportList[8].IsVisible = false;
                    // Double shows the two left cells of the top row, side by side at 50 percent
                    // each.
                    if (!this.viewportList[0].IsSelected && !this.viewportList[1].IsSelected)
                    {
                        this.SelectViewport(this.viewportList[0]);
                    }
                    break;
                case LayoutModeEnum.Quad:
                    this.TableLayoutPanelViewportList.ColumnStyles[0].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[0].Width = 50;
                    this.TableLayoutPanelViewportList.ColumnStyles[1].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[1].Width = 50;
                    this.TableLayoutPanelViewportList.ColumnStyles[2].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[2].Width = 0;
                    this.TableLayoutPanelViewportList.RowStyles[0].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[0].Height = 50;
                    this.TableLayoutPanelViewportList.RowStyles[1].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[1].Height = 50;
                    this.TableLayoutPanelViewportList.RowStyles[2].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[2].Height = 0;
                    this.viewportList[0].IsVisible = true;
                    this.viewportList[1].IsVisible = true;
                    this.viewportList[2].IsVisible = false;
                    this.viewportList[3].IsVisible = true;
                    this.viewportList[4].IsVisible = true;
                    this.viewportList[5].IsVisible = false;
                    this.viewportList[6].IsVisible = false;
                    this.viewportList[7].IsVisible = false;
                    this.viewportList[8].IsVisible = false;
                    if (!this.viewportList[0].IsSelected && !this.viewportList[1].IsSelected && !this.viewportList[3].IsSelected && !this.viewportList[4].IsSelected)
                    {
                        this.SelectViewport(this.viewportList[0]);
                    }
                    break;
                // Six shows the top two rows across all three columns, indexes 0 to 5.
                case LayoutModeEnum.Six:
                    this.TableLayoutPanelViewportList.ColumnStyles[0].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[0].Width = 33;
                    this.TableLayoutPanelViewportList.ColumnStyles[1].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[1].Width = 33;
                    this.TableLayoutPanelViewportList.ColumnStyles[2].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[2].Width = 33;
                    this.TableLayoutPanelViewportList.RowStyles[0].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[0].Height = 50;
                    this.TableLayoutPanelViewportList.RowStyles[1].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[1].Height = 50;
                    this.TableLayoutPanelViewportList.RowStyles[2].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[2].Height = 0;
                    this.viewportList[0].IsVisible = true;
                    this.viewportList[1].IsVisible = true;
                    this.viewportList[2].IsVisible = true;
                    this.viewportList[3].IsVisible = true;
                    this.viewportList[4].IsVisible = true;
                    this.viewportList[5].IsVisible = true;
                    this.viewportList[6].IsVisible = false;
                    this.viewportList[7].IsVisible = false;
                    this.viewportList[8].IsVisible = false;
                    if (!this.viewportList[0].IsSelected && !this.viewportList[1].IsSelected && !this.viewportList[2].IsSelected && !this.viewportList[3].IsSelected && !this.viewportList[4].IsSelected && !this.viewportList[5].IsSelected)
                    {
                        this.SelectViewport(this.viewportList[0]);
                    }
                    break;
                // Nine shows every view, so any current selection stays visible and nothing is
                // selected if none was before.
                case LayoutModeEnum.Nine:
                    this.TableLayoutPanelViewportList.ColumnStyles[0].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[0].Width = 33;
                    this.TableLayoutPanelViewportList.ColumnStyles[1].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[1].Width = 33;
                    this.TableLayoutPanelViewportList.ColumnStyles[2].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.ColumnStyles[2].Width = 33;
                    this.TableLayoutPanelViewportList.RowStyles[0].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[0].Height = 33;
                    this.TableLayoutPanelViewportList.RowStyles[1].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[1].Height = 33;
                    this.TableLayoutPanelViewportList.RowStyles[2].SizeType = SizeType.Percent;
                    this.TableLayoutPanelViewportList.RowStyles[2].Height = 33;
                    this.viewportList[0].IsVisible = true;
                    this.viewportList[1].IsVisible = true;
                    this.viewportList[2].IsVisible = true;
                    this.viewportList[3].IsVisible = true;
                    this.viewportList[4].IsVisible = true;
                    this.viewportList[5].IsVisible = true;
                    this.viewportList[6].IsVisible = true;
                    this.viewportList[7].IsVisible = true;
                    this.viewportList[8].IsVisible = true;
                    break;
            }

            this.TableLayoutPanelViewportList.Visible = true;
            this.TableLayoutPanelViewportList.ResumeLayout(true);
        }

        #endregion

        #region Events


        /// <summary>
        /// A Closed view ignores double-clicks. Otherwise the click toggles between grid and
        /// maximized. While a view is maximized it is the only view on screen, so its own
        /// double-click restores the grid.
        /// </summary>
        private void Viewport_MouseLeftDoubleClick(object sender)
        {
            ViewportUserControl viewport = sender as ViewportUserControl;
            if (viewport.Status == ViewportStatusEnum.Closed)
            {
                return;
            }

            this.SuspendLayout();
            if (this.maxmizedViewport == null)
            {
                this.MaxmizedViewport(viewport);
            }
            else
            {
                this.RestoreMaxmizedViewport();
            }
            // Raised after the swap, so subscribers reading maxmizedViewport see the new state.
            this.NotifyMaxViewportDoubleClick(viewport);
            this.ResumeLayout();
        }

        private void Viewport_MouseLeftClick(object sender)
        {
            ViewportUserControl viewport = sender as ViewportUserControl;
            SelectViewport(viewport);
        }

        /// <summary>
        /// Forwards the click only; this control changes neither selection nor status for it.
        /// </summary>
        private void Viewport_ButtonCloseClick(object sender)
        {
            if (ViewportButtonCloseClick != null)
            {
                ViewportButtonCloseClick(sender as ViewportUserControl);
            }
        }

        private void vp_ViewDropAction(ViewportUserControl viewportControl, IPCameraViewModel ipCamera)
        {
            // Selecting first means a drop handler that calls GetSelectedViewport gets the view
            // that received the drop.
            SelectViewport(viewportControl);
            NotifyDropAction(viewportControl, ipCamera);
        }

        /// <summary>
        /// Refresh and password events pass from the views to subscribers without any change of
        /// state here.
        /// </summary>
        private void vp_OnRefresh(ViewportUserControl value, bool isSleep)
        {
            NotifyOnRefresh(value, isSleep);
        }

        private void vp_PasswordOK(ViewportUserControl viewport, IPCameraViewModel ipCamera)
        {
            NotifyPasswordOK(viewport, ipCamera);
        }

        #endregion

    }
}
