/*
 * Keeps the email and password for the email login screen. LoadData shows a supplied email or a
 * localized placeholder, and the submit callbacks store what was typed. The getters hand those
 * values to the scene, reading the labels directly in the editor.
 */
using UnityEngine;
using System.Collections;


public class SSOEmailLoginViewController : HNViewController
{
    public UIInput emailInput;

    public UILabel emailLabel;
    public UILabel passwordLabel;

    private string emailString;
    private string passwordString;

    public override void LoadData(Hashtable data)
    {
        if (data["email"] != null)
        {
            this.emailString = data["email"].ToString();
            HNLocalizationUtils.SetUILabelText(this.emailLabel, this.emailString);
            // With a supplied email, the label text becomes the input's starting value; with the
            // placeholder it does not.
            this.emailInput.useLabelTextAtStart = true;
        }
        else
        {
            this.SetDefaultEamilLabel();
            this.emailInput.useLabelTextAtStart = false;
        }
    }

    public string GetEmail()
    {
        if (Application.isEditor)
        {
            return this.emailLabel.text;  // editor can't input in label
        }

        // Stays null until an email is supplied or submitted, and IsValidEmail rejects null.
        return this.emailString;
    }

    public string GetPassword()
    {
        if (Application.isEditor)
        {
            return this.passwordLabel.text;  // editor can't input in label
        }

        return this.passwordString;
    }

    public void OnEmailSubmit(string inputString)
    {
        this.emailString = inputString;

        if (string.IsNullOrEmpty(inputString))
        {
            this.SetDefaultEamilLabel();
        }
    }

    public void OnPasswordSubmit(string inputString)
    {
        this.passwordString = inputString;
    }


    private void SetDefaultEamilLabel()
    {
        HNLocalizationUtils.SetUILabelText(this.emailLabel, HNStrings.Get("EMAIL_ADDRESS"));
    }
}
