/*
 * Hosts child forms inside one control and shows them as a strip of tabs along its top, with a
 * four-button navigator at the right end. AddForm strips each form of its window frame and docks
 * it into the Content panel. It records the form both as an asTabForm in TabForms and as a checked
 * entry in a context menu, both keyed by a running FormId. A tab click, the previous/next buttons
 * and the menu all switch forms the same way: clear every tab's active state, clear the menu
 * checks, check the chosen entry, activate its tab, then repaint. Closing a form goes through
 * form_Closing, which drops its tab and menu entry and activates a neighbour, while each paint
 * recomputes the leftmost drawn tab so the active one stays in view; a small designer class hides
 * unused properties from the property grid.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace zentaLix.Forms
{
    /// <summary>
    /// controller created childs form by MdiChild class base.
    /// </summary>
    [ToolboxItem(true), 
    Description("Mdi Manager"),
    Designer(typeof(asMdiManagerDesigner)),
    DefaultEvent("ChildFormAdded")]
    public class asMdiManager : System.Windows.Forms.Control
    {
        // Variable
        private Panel m_Content;
        /// <summary>
        /// The four navigator buttons stay hidden until at least one tab exists; SetButtonLocation
        /// shows them and lays them out left to right as list, previous, next, close.
        /// </summary>
        private ButtonMini butPrevious;
        private ButtonMini butNext;
        private ButtonMini butClose;
        private ButtonMini butMdiList;
        /// <summary>
        /// Holds two fixed entries (close all and a separator) followed by one entry per open form,
        /// each carrying that form's FormId.
        /// </summary>
        private ContextMenu ctxMenu;
        private MenuItemEx mnuCloseAll;
        private MenuItemEx mnuBreak;
        /// <summary>
        /// Running counter handed out as the next FormId and appended to each new form's Text; it
        /// goes back to 0 whenever the tab list becomes empty, so ids restart only when no form is
        /// open.
        /// </summary>
        private int nFormRunning = 0;
        /// <summary>
        /// Index into m_TabForms of the leftmost tab drawn; tabs before it are scrolled out of view
        /// and are skipped by painting and mouse hit testing.
        /// </summary>
        private int nFirstVisibleTab = 0;
        private const int LEFT_PADDING = 10;
        private bool m_WarnBeforeChildClose;
        private int m_LineBreakHeight;
        private Color m_FrameBackColor;
        private bool m_UseColorGradient;
        private Color m_TabBorderColor;
        private bool m_AllowCloseWhenDbClick;
        private Color m_TabColor;
        /// <summary>
        /// Receives this control so the collection can reach its manager.
        /// </summary>
        private asTabFormCollection m_TabForms;
        /// <summary>
        /// Height of the tab strip above the line break; together with m_LineBreakHeight it sets
        /// where the content area starts.
        /// </summary>
        private int m_TabHeight;

        /// <summary>
        /// The constructor of asMdiManager class.
        /// </summary>
        public asMdiManager()
        {
            // Flag defaults set here match the DefaultValue attributes on the matching properties,
            // so the designer does not serialize them unless they change.
            this.TabStop = false;
            m_UseColorGradient = false;
            m_WarnBeforeChildClose = false;
            m_AllowCloseWhenDbClick = true;

            m_TabForms = new asTabFormCollection(this);
            m_FrameBackColor = System.Drawing.Color.WhiteSmoke;
            m_TabBorderColor = System.Drawing.SystemColors.Control;
            m_TabColor = System.Drawing.SystemColors.Control;
            m_TabHeight = 23;
            m_LineBreakHeight = 2;

            // Filling the parent by default lets the content area take all space below the tab
            // strip.
            Dock = DockStyle.Fill;
            BackColor = System.Drawing.SystemColors.AppWorkspace;

            // Must run after the fields above are set, because it reads m_TabHeight,
            // m_LineBreakHeight and m_FrameBackColor to size the content panel and colour the
            // buttons.
            InitializeComponent();
        }

        // component initialize contents area
        private void InitializeComponent()
        {
            m_Content = new Panel();

            ctxMenu = new System.Windows.Forms.ContextMenu();
            mnuCloseAll = new MenuItemEx();
            mnuBreak = new MenuItemEx();
            butPrevious = new ButtonMini();
            butNext = new ButtonMini();
            butClose = new ButtonMini();
            butMdiList = new ButtonMini();
            SuspendLayout();

            // Content Area
            this.m_Content.BackColor = Color.Transparent;
            this.m_Content.Location = new Point(0, m_TabHeight + m_LineBreakHeight);
            this.m_Content.Size = new System.Drawing.Size(Width, Height - m_TabHeight - m_LineBreakHeight);
            this.m_Content.Parent = this;

            // Button-previous
            this.butPrevious.Visible = false;
            this.butPrevious.BackColor = m_FrameBackColor;
            this.butPrevious.Image = System.Drawing.Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("zentaLix.Forms.Picts.PreviousDisable.bmp"));
            this.butPrevious.ImageTransparent = System.Drawing.Color.White;
            this.butPrevious.ToolTipText = "Previous";
            this.butPrevious.Name = "butPrevious";
            this.butPrevious.Click += new EventHandler(butPrevious_Click);
            this.butPrevious.Parent = this;

            // Button-next
            this.butNext.Visible = false;
            this.butNext.BackColor = m_FrameBackColor;
            this.butNext.Image = System.Drawing.Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("zentaLix.Forms.Picts.NextDisable.bmp"));
            this.butNext.ImageTransparent = System.Drawing.Color.White;
            this.butNext.ToolTipText = "Next";
            this.butNext.Name = "butNext";
            this.butNext.Click += new EventHandler(butNext_Click);
            this.butNext.Parent = this;

            // Button-close
            this.butClose.Visible = false;
            this.butClose.BackColor = m_FrameBackColor;
            this.butClose.Image = System.Drawing.Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("zentaLix.Forms.Picts.Close.bmp"));
            this.butClose.ImageTransparent = System.Drawing.Color.White;
            this.butClose.ToolTipText = "Close";
            this.butClose.Name = "butClose";
            this.butClose.Click += new EventHandler(butClose_Click);
            this.butClose.Parent = this;

            //  Button-MDI-List
            this.butMdiList.Visible = false;
            this.butMdiList.BackColor = m_FrameBackColor;
            this.butMdiList.Image = System.Drawing.Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("zentaLix.Forms.Picts.MdiListEnable.bmp"));
            this.butMdiList.ImageTransparent = System.Drawing.Color.White;
            this.butMdiList.ToolTipText = "Manage Form";
            this.butMdiList.Name = "butMdiList";
            this.butMdiList.Click += new EventHandler(butMdiList_Click);
            this.butMdiList.ContextMenu = ctxMenu;
            this.butMdiList.Parent = this;

            // Contextmenu MDI
            this.mnuCloseAll.Text = "Close all forms...";
            this.mnuCloseAll.Click += new EventHandler(mnuCloseAll_Click);
            this.mnuBreak.Text = "-";
            this.ctxMenu.MenuItems.AddRange(new MenuItemEx[]{ mnuCloseAll, mnuBreak});
            ResumeLayout(false);
        }

        #region ---- Propety ----

        /// <summary>
        /// Parent of every hosted child form; FormExists casts each of its controls to BaseForm, so
        /// only BaseForm instances may be added to it.
        /// </summary>
        [CategoryAttribute("Tab"),
        DescriptionAttribute("MdiChild Keeper."),
        Browsable(false)]
        public Panel Content
        {
            get { return m_Content; }
        }

        [CategoryAttribute("Tab"),
        DescriptionAttribute("Warning before close child form."),
        DefaultValue(false),
        Browsable(true)]
        public bool WarnBeforeChildClose
        {
            get { return m_WarnBeforeChildClose; }
            set { m_WarnBeforeChildClose = value; }
        }

        /// <summary>
        /// Overridden only to attach a DefaultValue matching the constructor's AppWorkspace, so the
        /// designer treats that colour as the default.
        /// </summary>
        [CategoryAttribute("Appearance"),
        DescriptionAttribute("BackColor of mdi control."),
        DefaultValue(typeof(Color), "AppWorkspace"),
        Browsable(true)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Overridden to declare Fill, the constructor's setting, as the designer default.
        /// </summary>
        [CategoryAttribute("Layout"),
        DescriptionAttribute("The docking location of control."),
        DefaultValue(DockStyle.Fill),
        Browsable(true)]
        public override DockStyle Dock
        {
            get { return base.Dock; }
            set { base.Dock = value; }
        }

        /// <summary>
        /// It's the navigator area.
        /// </summary>
        [DescriptionAttribute("Get the Navigator area."),
        Browsable(false)]
        public Rectangle NavRect
        {
            // The width holds four 15-pixel buttons plus 5 pixels of margin, 65 in all,
            // right-aligned in the frame. Example: an 800-wide control gives X = 735, Width = 65,
            // and a height of 25 - 2 = 23, the tab height.
            get
            {
                int nButtonW = 15;
                int nButtonTotal = 4;
                int nWidthAreaNav = nButtonTotal * nButtonW + 5;
                Rectangle rCur = this.FrameRect;
                rCur.X = this.FrameRect.Width - nWidthAreaNav;
                rCur.Width = nWidthAreaNav;
                rCur.Height = rCur.Height - m_LineBreakHeight;
                return rCur;
            }
        }

        /// <summary>
        /// It's the rectangle that represent area of child form.
        /// </summary>
        [DescriptionAttribute("Get the rectangle that represent area of form."),
        Browsable(false)]
        public Rectangle FormRect
        {
            // Area below the tab strip. Example: an 800x600 client with tab height 23 and line
            // break 2 gives Y = 25 and Height = 575.
            get
            {
                Rectangle rCur = this.ClientRectangle;
                rCur.Y = rCur.Y + m_TabHeight + m_LineBreakHeight;
                rCur.Height = rCur.Height - m_TabHeight - m_LineBreakHeight;
                return rCur;
            }
        }

        /// <summary>
        /// It's the rectangle area of frame top that contains tab forms.
        /// </summary>
        [DescriptionAttribute("Get the rectangle area of top frame that contains tab form."),
        Browsable(false)]
        public Rectangle FrameRect
        {
            // Full client width with height m_TabHeight + m_LineBreakHeight, 25 pixels by default;
            // DrawFrameTabs clips all drawing to it.
            get
            {
                Rectangle rCur = this.ClientRectangle;
                rCur.Height = m_TabHeight + m_LineBreakHeight;
                return rCur;
            }
        }

        [CategoryAttribute("Tab"),
        DescriptionAttribute("Height of line break."),
        DefaultValue(2)]
        public int LineBreakHeight
        {
            get { return m_LineBreakHeight; }
            // Moving the line break shifts the content area, so the panel is re-bounded to the new
            // FormRect before repainting.
            set { m_LineBreakHeight = value; m_Content.Bounds = FormRect; Invalidate(false); }
        }

        /// <summary>
        /// Called by DrawTabs for its effect on nFirstVisibleTab; it scrolls the strip so the
        /// active tab fits inside the frame width left over after the navigator.
        /// </summary>
        private bool ActiveTabIsVisible()
        {
            if (TabCount == 0)
            {
                nFirstVisibleTab = 0;
                return false;
            }

            Boolean bRet = true;
            int indexTabActive = GetIndexTabActive();
            int nTotalWidth = 0;
            for (int i = 0; i < m_TabForms.Count; i++)
            {
                // Sums widths from the first tab up to and including the active one; with no
                // active tab it sums every tab.
                nTotalWidth = nTotalWidth + m_TabForms[i].Width;
                if (indexTabActive == i) break;
            }

            int nWndNavi = NavRect.Width;
            int nWidthFormFrame = FrameRect.Width;
            // Example: frame 800, navigator 65, so 735 pixels are free; ten 100-pixel tabs with
            // the active one at index 9 total 1000 and overflow.
            if (nTotalWidth > nWidthFormFrame - nWndNavi)
            {
                if (nFirstVisibleTab == 0)
                    nFirstVisibleTab = indexTabActive;
                else
                {
                    int nFirstPosition = 0;
                    int nCount = 0;
                    for (int j = 0; j < indexTabActive; j++)
                    {
                        // Walks the tabs before the active one; each time the running width passes
                        // the free width, that tab becomes the new candidate start. In the
                        // example, tabs 0..7 reach 800 > 735 at j = 7, the count restarts at 100 +
                        // 65, and tab 8 brings it to 265, so the strip starts at 7.
                        nCount = nCount + m_TabForms[j].Width;

                        if (nCount > nWidthFormFrame - nWndNavi)
                        {
                            nFirstPosition = j;
                            nCount = m_TabForms[j].Width + nWndNavi;
                        }
                    }

                    nFirstVisibleTab = nFirstPosition;
                }

                bRet = false;
            }
            else
            {
                // Everything up to the active tab fits, so drawing starts from the first tab
                // again.
                nFirstVisibleTab = 0;
                bRet = false;
            }

            return bRet;
        }

        [Browsable(false), CategoryAttribute("Tab")]
        public int TabCount
        {
            get
            {
                return m_TabForms.Count;
            }
        }

        [CategoryAttribute("Tab"),
        DescriptionAttribute("Back color of tab frame."),
        DefaultValue(typeof(Color), "WhiteSmoke")]
        public Color FrameBackColor
        {
            get { return m_FrameBackColor; }
            set
            {
                if (m_FrameBackColor != value)
                {
                    m_FrameBackColor = value;

                    // button color change
                    foreach (Control ctr in Controls)
                    {
                        // Matches the exact type, so only ButtonMini controls, the navigator
                        // buttons, take the new frame colour.
                        if (ctr.GetType() == typeof(ButtonMini))
                            ctr.BackColor = value;
                    }

                    Invalidate(false);
                }
            }
        }

        [CategoryAttribute("Tab"),
        DescriptionAttribute("Set to true if fill with gradiant mode."),
        DefaultValue(false)]
        public bool UseColorGradient
        {
            get { return m_UseColorGradient; }
            set
            {
                if (m_UseColorGradient != value)
                {
                    m_UseColorGradient = value;
                    // Outside design mode the strip repaints right away; in the designer the new
                    // value is only stored.
                    if( !DesignMode ) Invalidate(false);
                }
            }
        }

        [DescriptionAttribute("Tab border color of tab form"),
        CategoryAttribute("Tab"),
        DefaultValue(typeof(Color), "Control")]
        public Color TabBorderColor
        {
            get { return m_TabBorderColor; }
            set
            {
                if (m_TabBorderColor != value)
                {
                    m_TabBorderColor = value;
                    Invalidate(false);
                }
            }
        }

        [CategoryAttribute("Tab"),
        DescriptionAttribute("Allow close form when double click on tab."),
        DefaultValue(true)]
        public bool AllowCloseWhenDbClick
        {
            get { return m_AllowCloseWhenDbClick; }
            set { m_AllowCloseWhenDbClick = value; }
        }

        [CategoryAttribute("Tab"),
        DescriptionAttribute("Back color of tab form"),
        DefaultValue(typeof(Color), "Control")]
        public Color TabColor
        {
            get { return m_TabColor; }
            set
            {
                if (m_TabColor != value)
                {
                    m_TabColor = value;

                    // Change in tabs
                    if (!DesignMode)
                    {
                        // Existing tabs are recoloured only at run time; in design mode the value
                        // is just stored.
                        for (int i = 0; i < m_TabForms.Count; i++) m_TabForms[i].BackColor = value;
                        Invalidate(false);
                    }
                }
            }
        }

        [CategoryAttribute("Tab"),
        DescriptionAttribute("Collection of asTabForm."),
        Browsable(false)]
        public asTabFormCollection TabForms
        {
            get { return m_TabForms; }
        }

        [DescriptionAttribute("Get or set tab height of mdi child."),
        DefaultValue(23),
        CategoryAttribute("Tab")]
        public int TabHeight
        {
            get { return m_TabHeight; }
            // Changing the strip height moves the content area, so the panel is re-bounded before
            // repainting.
            set { m_TabHeight = value; m_Content.Bounds = FormRect; Invalidate(false); }
        }

        /// <summary>
        /// Backing delegate for ChildFormAdded, which uses explicit add and remove accessors to
        /// reach it.
        /// </summary>
        private event EventHandler onChildFormAdded;
        [CategoryAttribute("Mdi Manager"),
        DescriptionAttribute("Occurs when child form added.")]
        public event EventHandler ChildFormAdded
        {
            add { onChildFormAdded += value; }
            remove { onChildFormAdded -= value; }
        }

        protected virtual void OnChildFormAdded(object sender, EventArgs e)
        {
            // Raised with this manager as sender whatever sender was passed in; AddForm calls it
            // after the new form is shown and its tab is active.
            if (onChildFormAdded != null) onChildFormAdded(this, e);
        }
        #endregion

        #region ---- override Event ---
        /// <summary>
        /// Base handling runs first, then the navigator buttons move to the new NavRect and the
        /// content panel is resized to the height below the strip.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Set area of buttons
            SetButtonLocation();

            // Update size of content
            this.m_Content.Size = new System.Drawing.Size(this.Width, this.Height - m_TabHeight - m_LineBreakHeight);

            // Refresh
            Invalidate(false);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // Double-clicking a tab closes its form; closing runs form_Closing, which removes the
            // tab and menu entry.
            if (m_AllowCloseWhenDbClick)
            {
                // Get tab clicked
                Point pnt = this.PointToClient(Control.MousePosition);
                // Starts at the first visible tab so scrolled-out tabs, whose stored locations are
                // left over from earlier paints, are never hit.
                for (int i = nFirstVisibleTab; i < m_TabForms.Count; i++)
                {
                    // determine whether is on a tab or not
                    asTabForm tab = m_TabForms[i];
                    if (tab.HitTest(pnt))
                    {
                        tab.OwnerForm.Close();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Mouse down event
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Get tab clicked
            int indexTabActive = GetIndexTabActive();
            // Only the first tab under the pointer is considered; clicking the active tab does
            // nothing but still ends the search.
            for (int i = nFirstVisibleTab; i < m_TabForms.Count; i++)
            {
                // Determines whether is on a tab or not
                asTabForm tab = m_TabForms[i];
                if (tab.HitTest(new Point(e.X, e.Y)))
                {
                    // Runs the shared switching sequence: clear all tab active states, clear menu
                    // checks, check this form's entry, activate its tab, repaint.
                    if (indexTabActive != i)
                    {
                        // Change MDI Child
                        m_TabForms.ResetActiveTabForms();

                        // Set mdi checked state
                        ResetSubMdiCheck();
                        SubMdiCheckAt(tab.FormId);
                        tab.SetFormActive();
                        
                        // Refrash
                        Invalidate(false);
                    } break;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With no tabs nothing is drawn over the background, so the control shows its
            // BackColor only.
            if (m_TabForms.Count > 0) DrawFrameTabs(e.Graphics);
        }
        #endregion

        #region ---- Draw routine ----
        /// <summary>
        /// Draw and Filler whole of frame area. 
        /// </summary>
        /// <param name="g"></param>
        private void DrawFrameTabs(Graphics g)
        {
            // Clipping to the frame keeps tab and navigator drawing out of the content area below.
            g.SetClip(FrameRect);
            #region ---- filler frame ----
            // Fill, line break, tabs, then navigator: painting the navigator last covers any tab
            // that runs under the buttons at the right.
            using (SolidBrush sbrFrame = new SolidBrush(m_FrameBackColor))
            {
                g.FillRectangle(sbrFrame, FrameRect);
            }
            #endregion

            // Draw line break
            DrawLineBreak(g);

            // Draw tabs
            DrawTabs(g);

            // Draw Navigator
            DrawNavigators(g);
        }

        private void DrawTabs(Graphics g)
        {
            // Recomputes nFirstVisibleTab before positioning, so the active tab stays in view
            // after adds, removals and resizes.
            ActiveTabIsVisible();

            // Guards against the -1 that ActiveTabIsVisible can leave when tabs overflow and none
            // is active.
            if (nFirstVisibleTab < 0) return;

            int nLeft = LEFT_PADDING;
            for (int i = nFirstVisibleTab; i < m_TabForms.Count; i++)
            {
                asTabForm tab = m_TabForms[i];
                // Tabs are laid out edge to edge from a 10-pixel left padding, just below the line
                // break; each tab's Location is refreshed on every paint. Example: widths 80 and
                // 90 put the tabs at X = 10 and X = 90.
                tab.Location = new Point(nLeft, m_LineBreakHeight);
                tab.Draws(g, m_UseColorGradient);
                nLeft = nLeft + tab.Width;
            }
        }

        /// <summary>
        /// Draw navigator area on right side of frame
        /// </summary>
        /// <param name="g"></param>
        private void DrawNavigators(Graphics g)
        {
            // Filler navigator area  
            using (SolidBrush sbrNav = new SolidBrush(m_FrameBackColor))
            {
                // Repaints the navigator background so it sits cleanly behind the buttons.
                g.FillRectangle(sbrNav, NavRect);
            }
        }
        #endregion

        #region ---- Mdi operation ----
        private void SetButtonLocation()
        {
            if (m_TabForms.Count > 0)
            {
                // Buttons sit 2 pixels below the navigator's top, each placed at the right edge of
                // the one before, starting at NavRect.X.
                Rectangle RectBTN = this.NavRect;
                int nShift = RectBTN.X;
                RectBTN.Y = RectBTN.Y + 2;

                butMdiList.Visible = true;
                butMdiList.Location = new Point(nShift, RectBTN.Y);
                nShift = nShift + butMdiList.Width;

                butPrevious.Visible = true;
                butPrevious.Location = new Point(nShift, RectBTN.Y);
                nShift = nShift + butPrevious.Width;

                butNext.Visible = true;
                butNext.Location = new Point(nShift, RectBTN.Y);
                nShift = nShift + butNext.Width;

                butClose.Visible = true;
                butClose.Location = new Point(nShift, RectBTN.Y);
            }
            else
            {
                // With no tabs left the navigator is hidden and the FormId counter restarts from
                // 0.
                butMdiList.Visible = false;
                butPrevious.Visible = false;
                butNext.Visible = false;
                butClose.Visible = false;
                nFormRunning = 0;
            }
        }

        /// <summary>
        /// Draw line break
        /// </summary>
        /// <param name="g"></param>
        private void DrawLineBreak(Graphics g)
        {
            // Fills the strip between the tab bottom and the frame bottom: with tab height 23 and
            // line break 2, that is Y = 23 and Height = 2, in the tab border colour.
            Rectangle rctLine = FrameRect;
            rctLine.Y = m_TabHeight;
            rctLine.Height = rctLine.Height - m_TabHeight;

            using (SolidBrush sb = new SolidBrush(m_TabBorderColor))
            {
                g.FillRectangle(sb, rctLine);
            }
        }

        private void GoPreviousTab()
        {
            int indexTabActive = GetIndexTabActive();
            int indexTabPrevious = indexTabActive - 1;
            // No-op when the first tab is active (index -1) or when no tab is active (index -2).
            if (indexTabPrevious > -1)
            {
                asTabForm tab = m_TabForms[indexTabPrevious];
                // Change MDI Child
                m_TabForms.ResetActiveTabForms();

                // Set mdi checked state
                ResetSubMdiCheck();
                SubMdiCheckAt(tab.FormId);
                tab.SetFormActive();

                Invalidate(false);
            }
        }

        private void GoNextTab()
        {
            int indexTabActive = GetIndexTabActive();
            int indexTabNext = indexTabActive + 1;
            // When no tab is active the index is -1, so this step activates the first tab; from
            // the last tab it does nothing.
            if (indexTabNext < m_TabForms.Count)
            {
                asTabForm tab = m_TabForms[indexTabNext];
                // Change MDI Child
                m_TabForms.ResetActiveTabForms();

                // Set mdi checked state
                ResetSubMdiCheck();
                SubMdiCheckAt(tab.FormId);
                tab.SetFormActive();

                Invalidate(false);
            }
        }

        /// <summary>
        /// Determines whether form exists or not.
        /// </summary>
        /// <param name="formName">Name of form.</param>
        /// <returns></returns>
        public bool FormExists(String formName)
        {
            Boolean bAvailable = false;
            // Compares names case-insensitively by upper-casing both sides, so "Orders" matches
            // "ORDERS"; a null formName makes ToUpper throw.
            for (int i = 0; i < Content.Controls.Count; i++)
            {
                if (((BaseForm)Content.Controls[i]).Name.ToUpper() == formName.ToUpper())
                {
                    bAvailable = true;
                    break;
                }
            }
            return bAvailable;
        }

        public BaseForm ActiveForm()
        {
            BaseForm f = null;
            int indexTabActive = GetIndexTabActive();
            // Returns null when no tab is active.
            if (indexTabActive > -1) f = m_TabForms[indexTabActive].OwnerForm;
            return f;
        }

        private int GetIndexTabActive()
        {
            // Returns the first tab flagged active, or -1 when none is.
            int index = -1;
            for (int i = 0; i < m_TabForms.Count; i++)
            {
                if (m_TabForms[i].IsActive)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
        
        /// <summary>
        /// Order matters: the existing tabs lose their active state before the new tab is added and
        /// activated, so the new tab ends up the only active one.
        /// </summary>
        public void AddForm(BaseForm form)
        {
            // If the form already exists.
            // Get an error if AllowDuplicate = false.
            if (!form.AllowDuplicate && FormExists(form.Name))
            {
                // The rejected form is disposed here, so callers must not use it after a duplicate
                // is refused.
                MessageBox.Show("This form not supported duplicate, AllowDuplicate=false",
                    form.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                form.Dispose();
                return;
            }

            // Reset all menu state
            m_TabForms.ResetActiveTabForms();

            // Add form
            form.Text = form.Text + nFormRunning.ToString();
            // Each added form has form_Closing attached, which keeps the tabs and menu in step
            // when the form closes.
            form.Closing += new System.ComponentModel.CancelEventHandler(form_Closing);
            // A form must stop being top-level before it can become a child control of the Content
            // panel.
            form.TopLevel = false;
            form.TopMost = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.WindowState = FormWindowState.Normal;
            form.StartPosition = FormStartPosition.Manual;

            form.Location = new Point(0, 0);
            form.Size = m_Content.Size;
            form.Dock = DockStyle.Fill;
            form.Parent = Content;
            form.Visible = true;

            // Add tab button
            asTabForm tab = new asTabForm(form, nFormRunning, true, this);
            TabForms.Add(tab);
            tab.SetFormActive();

            // Add childform detail to submenu
            AddMdiList(form.Text, nFormRunning);

            // Incress number of child form
           nFormRunning++;

            // The counter is bumped before this call; with a tab now present this shows the
            // navigator buttons rather than resetting the counter.
            SetButtonLocation();
            Invalidate(false);
            OnChildFormAdded(this, new System.EventArgs());
        }

        private void AddMdiList(string menuText, int formID)
        {
            // All other entries are unchecked, so the new form's entry is the only checked one,
            // matching its newly active tab.
            ResetSubMdiCheck();
            MenuItemEx menu = new MenuItemEx();
            menu.Text = menuText;
            menu.FormId = formID;
            menu.Checked = true;
            menu.Click += new EventHandler(subMdiList_Click);
            ctxMenu.MenuItems.Add(menu);
        }

        private void RemoveTabForm(int formId)
        {
            // Removes the first tab whose FormId matches; with no match nothing changes.
            for (int i = 0; i < m_TabForms.Count; i++)
            {
                asTabForm tab = m_TabForms[i];
                if (tab.FormId == formId)
                {
                    // Remove route
                    m_TabForms.Remove(tab);
                    // The index i is passed in after removal, so ShowNextTabForm picks from the
                    // shortened list. Only removing the active tab shows another one.
                    if (tab.IsActive) ShowNextTabForm(i);
                    Invalidate(false);
                    break;
                }
            }
        }

        private void ShowNextTabForm(int nLastPositionTab)
        {
            int tabCount = m_TabForms.Count;
            if (tabCount > 0)
            {
                // Picks the tab just left of the removed position in the shortened list, or wraps
                // to the last tab when the first one was removed. Example: removing index 0 with
                // three tabs left shows index 2; removing index 2 shows index 1.
                int indexForShow = (nLastPositionTab - 1) >= 0 ? nLastPositionTab - 1 : tabCount-1;
                asTabForm tab = m_TabForms[indexForShow];
                m_TabForms.ResetActiveTabForms();
                // Menu checks are not cleared here; form_Closing removes the closing form's own
                // entry right after this runs.
                SubMdiCheckAt(tab.FormId);
                tab.SetFormActive();
            }
        }

        /// <summary>
        /// Close all forms
        /// </summary>
        public void CloseAllForm()
        {
            // Child forms are taken out of the Content panel rather than closed, so form_Closing
            // and the close warning do not run; tabs and menu entries are emptied directly below.
            Content.Controls.Clear();
            m_TabForms.Clear();
            ClearMdiList();
            // With the tab list now empty this hides the navigator buttons and resets the counter.
            SetButtonLocation();
            nFormRunning = 0;
            Invalidate(false);
            // Takes focus back into the manager after its children are gone.
            Focus();
        }
        #endregion

        #region ---- form Event ----
        /// <summary>
        /// occure when form closing
        /// </summary>
        /// <param name="sender">form closing.</param>
        /// <param name="e">CanceEventargs.</param>
        private void form_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling returns before any tab work, so the form, its tab and its menu entry all
            // stay.
            if (m_WarnBeforeChildClose)
            {
                BaseForm frmCur = (BaseForm)sender;
                if (MessageBox.Show("Do you want to close [" + frmCur.Text + "] ?", 
                    "Close", MessageBoxButtons.OKCancel, 
                    MessageBoxIcon.Question)==DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                e.Cancel = false;
            }

            // The tab removed is the closing form's own, looked up by its FormId so the tab and
            // its menu entry go together.
            int indTabClosing = -1;
            for (int i = 0; i < m_TabForms.Count; i++)
                if (m_TabForms[i].OwnerForm == sender) indTabClosing = i;
            if (indTabClosing > -1)
            {
                // Removal goes by FormId so the tab and its menu entry are dropped together; the
                // tab goes first so the neighbour picked by ShowNextTabForm gets its menu check
                // before the closing form's entry is removed.
                int formId = m_TabForms[indTabClosing].FormId;
                RemoveTabForm(formId);
                RemoveMdiListAt(formId);
                // When this was the last form, the buttons are hidden and the counter reset.
                SetButtonLocation();
            }
        }

        /// <summary>
        /// On clicked at sub MDI list.
        /// </summary>
        /// <param name="sender">
        /// sender assigned with event.
        /// </param>
        /// <param name="e">
        /// event argument.
        /// </param>
        private void subMdiList_Click(object sender, EventArgs e)
        {
            int formId = ((MenuItemEx)sender).FormId;
            // A menu entry whose tab is not found does nothing.
            asTabForm tabCur = m_TabForms.FindTab(formId);
            if (tabCur != null)
            {
                m_TabForms.ResetActiveTabForms();
                ResetSubMdiCheck();
                SubMdiCheckAt(formId);
                tabCur.SetFormActive();
                Invalidate(false);
            }
        }

        private void ResetSubMdiCheck()
        {
            // Every entry is cast to MenuItemEx, the two fixed entries included.
            foreach (MenuItemEx itemMenu in ctxMenu.MenuItems)
                itemMenu.Checked = false;
        }

        private void SubMdiCheckAt(int formId)
        {
            foreach (MenuItemEx itemMenu in ctxMenu.MenuItems)
            {
                // Entries with a negative FormId are skipped; only the first match is checked.
                if (itemMenu.FormId > -1 && itemMenu.FormId == formId)
                {
                    itemMenu.Checked = true;
                    break;
                }
            }
        }

        private void RemoveMdiListAt(int formId)
        {
            foreach (MenuItemEx item in ctxMenu.MenuItems)
            {
                if (item.FormId == formId)
                {
                    // The loop stops right after removing, because changing the collection would
                    // break the foreach enumerator.
                    ctxMenu.MenuItems.Remove(item);
                    break;
                }
            }
        }

        private void ClearMdiList()
        {
            // Entries are gathered first and disposed afterwards so the menu's collection is not
            // changed while it is being enumerated; entries with a negative FormId are kept.
            ArrayList menu = new ArrayList();
            foreach (MenuItemEx item in ctxMenu.MenuItems)
            {
                if (item.FormId > -1) menu.Add(item);
            }
            for (int i = 0; i < menu.Count; i++) ((MenuItemEx)menu[i]).Dispose();
        }
        #endregion

        #region ---- button Event ----

        private void butClose_Click(object sender, EventArgs e)
        {
            BaseForm f = ActiveForm();
            if (f != null) f.Close();
        }

        private void butPrevious_Click(object sender, EventArgs e)
        {
            GoPreviousTab();
        }

        private void butNext_Click(object sender, EventArgs e)
        {
            GoNextTab();
        }

        private void butMdiList_Click(object sender, EventArgs e)
        {
            // Uses the button's size as the offset, which opens the menu at the button's
            // bottom-right corner; a 15x15 button gives (15, 15).
            Point pnt = new Point(butMdiList.Size);
            ctxMenu.Show(butMdiList, pnt);
        }

        private void mnuCloseAll_Click(object sender, EventArgs e)
        {
            // The confirmation is asked only when at least one tab exists.
            if (m_TabForms.Count > 0)
            {
                DialogResult result = MessageBox.Show("Do you want to close all forms?",
                    "Close all", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                if (result == System.Windows.Forms.DialogResult.OK)
                    CloseAllForm();
            }
        }
        #endregion
    }

    // The designer class.
    public class asMdiManagerDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        public asMdiManagerDesigner()
        {
        }
        
        /// <summary>
        /// Drops these properties from the designer's property grid after the base class builds the
        /// list.
        /// </summary>
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);

            properties.Remove("AllowDrop");
            properties.Remove("ImeMode");
            properties.Remove("TabIndex");
            properties.Remove("TabStop");
            properties.Remove("RightToLeft");
            properties.Remove("DataBindings");
            properties.Remove("DynamicProperties");
            properties.Remove("AccessibleName");
            properties.Remove("AccessibleDescription");
            properties.Remove("AccessibleRole");
        }
    }
}
