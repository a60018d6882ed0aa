using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// Asks whether to save the pending outfit changes: a message, the save and cancel labels, and the
/// stats before and after the change. Save runs the owner's handler, then the window closes;
/// cancel only closes it.
/// </summary>
public class DressUpConfirmationWindow : WindowBase
{
    [SerializeField] private Text messageText;
    [SerializeField] private Text saveButtonText;
    [SerializeField] private Text cancelButtonText;
    [SerializeField] private AvatarShopStatusPanel statusPanel;

    private Action saveButtonPressEvent;

    public void setup(string message, string saveLabel, string cancelLabel, List<AvatarPartsItemData> beforePartsList, List<AvatarPartsItemData> afterPartsList)
    {
        messageText.text = message;
        saveButtonText.text = saveLabel;
        cancelButtonText.text = cancelLabel;
        statusPanel.setParamList(beforePartsList, afterPartsList);
    }

    /// <summary>
    /// e replaces the handler set before.
    /// </summary>
    public void setSaveButtonPressEvent(Action e)
    {
        saveButtonPressEvent = e;
    }

    public void onSaveButtonPressed()
    {
        // Buttons are disabled first so a second tap cannot save twice.
        disableButtons();
        if (saveButtonPressEvent != null)
        {
            saveButtonPressEvent();
        }
        close();
    }

    public void onCancelButtonPressed()
    {
        disableButtons();
        close();
    }
}
