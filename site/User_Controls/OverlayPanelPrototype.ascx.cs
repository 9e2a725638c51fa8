/*
 * Shows an overlay panel where a user enters comma-separated keywords for a document, and reports
 * the outcome to the hosting page through events. On first load it attaches mouse-over scripts to
 * the close button and fills in the instruction text. The record key kept in view state tells the
 * panel which object it serves, and assigning the key repeats that initialization. The OK button
 * clears the message prompt and raises the success event, while both Cancel and the close image
 * raise the cancel event.
 */
namespace BrineTecs
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI;
	using System.Data.OleDb;
	using System.Data.SqlClient;
    using System.Text;

	public class OverlayPanelPrototype : System.Web.UI.UserControl
	{
        protected System.Web.UI.WebControls.ImageButton CloseOverlayBtn;
        protected System.Web.UI.WebControls.Label lblHeading;
        protected System.Web.UI.WebControls.Label lblStep1;
        protected System.Web.UI.WebControls.TextBox txtKeywords;
        protected System.Web.UI.WebControls.Button OKButton;
        protected System.Web.UI.WebControls.Button CancelBtn;
        protected System.Web.UI.WebControls.Label MsgPrompt;
        protected System.Web.UI.WebControls.Panel ContentPanel;

        protected ProfileCommon Profile
        {
            get
            {
                return (ProfileCommon)Context.Profile;
            }
        }

        protected ASP.global_asax ApplicationInstance
        {
            get
            {
                return (ASP.global_asax)Context.ApplicationInstance;
            }
        }

        /// <summary>
        /// Kept in ViewState so the key survives postbacks; it reads back null until something
        /// assigns it.
        /// </summary>
        public string CurrentRecordKeyID
        {
            get
            {
                return (string)ViewState["CurrentRecordKeyID"];
            }
            set
            {
                ViewState["CurrentRecordKeyID"] = value;
                this.InitializeControlUI();
            }
        }

        public event EventHandler BubbleClickSuccess;

        /// <summary>
        /// Each raiser checks for subscribers first, since invoking a null delegate would throw.
        /// Hosts attach handlers to the public events to learn which button closed the panel.
        /// </summary>
        protected void OnBubbleClickSuccess(EventArgs e)
        {
            if (BubbleClickSuccess != null)
            {
                BubbleClickSuccess(this, e);
            }
        }

        public event EventHandler BubbleClickFailure;

        protected void OnBubbleClickFailure(EventArgs e)
        {
            if (BubbleClickFailure != null)
            {
                BubbleClickFailure(this, e);
            }
        }

        public event EventHandler BubbleClickCancel;

        protected void OnBubbleClickCancel(EventArgs e)
        {
            if (BubbleClickCancel != null)
            {
                BubbleClickCancel(this, e);
            }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                // On postbacks the image URL, attributes and label text come back from view state,
                // so this setup runs only on the first request.
                if (!Page.IsPostBack)
                {
                    // Set Mouse over images and behavior
                    SetMouseOverImages();
                    // Initialize Server side screen objects based on config panel.
                    InitializeControlUI();
                }
            }
            catch (Exception ex)
            {
            }
        }

        #region Sample UI Initialization/Update
        private void SetMouseOverImages()
        {
            try
            {
                // Add image changes for mouse-over on buttons
                this.CloseOverlayBtn.ImageUrl = "~/images/close.gif";
                // These handlers call the client-side function CloseOverlayMouseOver with 'over'
                // or 'out', so the page hosting the control has to supply that script.
                this.CloseOverlayBtn.Attributes.Add("onmouseover", "javascript:CloseOverlayMouseOver(this, 'over');");
                this.CloseOverlayBtn.Attributes.Add("onmouseout", "javascript:CloseOverlayMouseOver(this, 'out');");
            }
            catch (Exception ex)
            {
            }
        }

        //Initialize screen values
        private void InitializeControlUI()
        {
            try
            {
                string PersistTargetObjectID = "";

                // Assigning through the property re-enters this method. The inner pass sees "none"
                // and completes a full initialization, then the outer pass continues and sets the
                // label again; it does not recurse further.
                if (CurrentRecordKeyID == null)
                {
                    // this control needs to know what object it is working for
                    CurrentRecordKeyID = "none";
                }
                // handle display of any persisted object values
                DisplayPersistedObjectValues(PersistTargetObjectID);
                // The instruction text is rebuilt on each call, so the label always ends up with
                // the same note.
                StringBuilder sbInstructions = new StringBuilder();
                sbInstructions.Append("Note: ");
                sbInstructions.Append("Enter keywords or phrases separated by commas that can be used by ");
                sbInstructions.Append("the document finder to more easily locate this document in the library ");
                sbInstructions.Append("during user searches. ");
                sbInstructions.Append("");
                this.lblStep1.Text = sbInstructions.ToString();
            }
            catch(Exception ex)
            {
            }
        }

        private void DisplayPersistedObjectValues(string TargetObjectID)
        {
        }
        #endregion

        #region Event Handling
        private void UpdatePersistObjectValues()
        {
            try
            {
                // The prompt is cleared on success; only if this step throws does it show the
                // failure message.
                MsgPrompt.Text = "";
            }
            catch (Exception ex)
            {
                MsgPrompt.Text = "Failed to update persisted values for this object.";
            }
        }
        #endregion

        #region Web Form Designer generated code
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // The handler is attached before base.OnInit so the Click subscription is in place
            // before postback events are raised later in the page life cycle.
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.CloseOverlayBtn.Click += new System.Web.UI.ImageClickEventHandler(this.CloseOverlayBtn_Click);
        }
        #endregion

        #region "Unused Object Event Handling (move to Init)"
        protected void OKButton_Click(object sender, EventArgs e)
        {
            // Persisting runs before the success event, so a host handler sees the prompt already
            // updated.
            UpdatePersistObjectValues();
            this.OnBubbleClickSuccess(e);
        }

        protected void CancelBtn_Click(object sender, EventArgs e)
        {
            this.OnBubbleClickCancel(e);
        }

        private void CloseOverlayBtn_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Closing the overlay counts as cancelling. ImageClickEventArgs derives from
            // EventArgs, so it is passed on unchanged.
            this.OnBubbleClickCancel(e);
        }
        #endregion
    }
}
