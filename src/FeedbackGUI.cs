/*
 * Feedback form that sends the typed feedback and email through a TORVOROFeedback component on the
 * same object. Drafts are kept in PlayerPrefs under latest_feedback and latest_email between
 * showings, and localized placeholders appear when no feedback draft is stored. Sending requires a
 * connection and shows the IAP loading indicator while the request runs. On success it clears the
 * drafts and the inputs.
 */
using System;
using UnityEngine;
public class FeedbackGUI : TORVOROGuiPanelInterface
{
	private TORVOROFeedback feedbackScript;

	public UILabel tvFeedback;

	public UILabel tvEmail;

	public UIInput inputFeedback;

	public UIInput inputEmail;

	public FeedbackGUI()
	{
	}

	public override void onShowUpdate()
	{
		this.tvFeedback.text = PlayerPrefs.GetString("latest_feedback", string.Empty);
		this.tvEmail.text = PlayerPrefs.GetString("latest_email", string.Empty);
		// Only the feedback draft is checked. If it is empty, both labels get placeholders, so a
		// stored email alone is replaced too.
		if (this.tvFeedback.text.Length <= 0)
		{
			this.tvFeedback.text = TORVOROLoc.Get("settingsui_your_feedback");
			this.tvEmail.text = TORVOROLoc.Get("settingsui_your_email");
		}
	}

	public override void onHide()
	{
		base.onHide();
		// Text is kept on hide so an unsent draft reappears on the next show; the placeholders are not a draft.
		PlayerPrefs.SetString("latest_feedback", this.tvFeedback.text == TORVOROLoc.Get("settingsui_your_feedback") ? string.Empty : this.tvFeedback.text);
		PlayerPrefs.SetString("latest_email", this.tvEmail.text == TORVOROLoc.Get("settingsui_your_email") ? string.Empty : this.tvEmail.text);
	}

	public void onClickedFeedback()
	{
		this.sendFeedback();
	}

	private void sendFeedback()
	{
		if (!TORVOROConst.isInternetConnection)
		{
			GC.get().showNoInternetDialog();
			return;
		}
		// The component is looked up once and cached. If it is missing, an error is logged and the
		// method returns before the loading indicator starts.
		if (this.feedbackScript == null)
		{
			this.feedbackScript = base.GetComponent<TORVOROFeedback>();
		}
		if (this.feedbackScript == null)
		{
			TORVOROBaseAbstract.e("Miss feedback script");
			return;
		}
		GC.get().startLoadingIAP();
		// The message body is built as HTML, using <b> for the labels and <br> between the email
		// and the feedback.
		this.feedbackScript.sendFeedback(() => "<b>USER EMAIL:</b> " + this.tvEmail.text + "<br><b>FEEDBACK:</b> " + this.tvFeedback.text + "<br><br>", delegate(bool wasSuccess)
		{
			GC.get().stopLoadingIAP();
			if (!wasSuccess)
			{
				TORVOROBaseAbstract.e("Send feedback failed");
				DialogUtils.showDialogYes(null, TORVOROLoc.Get("dialog_send_feedback_failed"));
			}
			else
			{
				PlayerPrefs.SetString("latest_feedback", string.Empty);
				PlayerPrefs.SetString("latest_email", string.Empty);
				PlayerPrefs.Save();
				// Inputs are emptied, then onShowUpdate reads the now-empty prefs and puts the
				// placeholders back.
				this.inputFeedback.value = string.Empty;
				this.inputEmail.value = string.Empty;
				this.onShowUpdate();
				TORVOROBaseAbstract.i("Send feedback - " + wasSuccess);
				DialogUtils.showDialogYes(null, TORVOROLoc.Get("dialog_send_feedback_success"));
			}
		});
	}
}
