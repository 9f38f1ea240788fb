/*
 * Redeems gift codes typed into an input field. SendRequest posts the code as JSON to a server,
 * the HTTP callback parses the reply into a gold amount and a message, and Update applies the
 * result on a later frame. The requestFinished flag passes the result from the callback to Update.
 * Update credits the gold, shows the message, fires requestFinishedEvent and resets the fields.
 * Codes that begin with HELP never reach the server; they are passed to NotificationManager as a
 * tag instead.
 */
using System;
using BestHTTP;
using BestHTTP.SocketIO.JsonEncoders;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GiftCode : MonoBehaviour
{
    private string urlAPI = "http://api.pelvetro.example/v1/giftcode";
    [SerializeField]
    private GameObject panelGiftCode;

    [SerializeField]
    private string productUUID = string.Empty;

    public InputField inputField;

    public Text messageText;

    private int valueGiftCode;
    private string message;

    /// <summary>
    /// Set by OnRequestFinished and cleared by Update, so each response is applied once.
    /// </summary>
    private bool requestFinished;

    public UnityEvent requestFinishedEvent;

    public void RequestOpenGiftCode()
    {
        panelGiftCode.SetActive(true);
    }

    void Update()
    {
        if (requestFinished)
        {
            // When redemption fails, valueGiftCode is still 0, so the same path runs but adds no
            // gold.
            GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(AssetId.GOLD_ID, valueGiftCode, true);
            messageText.text = message;
            messageText.gameObject.SetActive(true);
            requestFinishedEvent.Invoke();
            valueGiftCode = 0;
            requestFinished = false;
        }
    }

    public void ClearText()
    {
        messageText.text = string.Empty;
        inputField.text = string.Empty;
    }

    public void SendRequest()
    {
        string giftCode = inputField.text.Trim().ToUpper();
        // The length check means that HELP on its own goes to the server like any other code,
        // while HELP1 is sent as a tag and cleared.
        if (giftCode.Length > 4 && giftCode.StartsWith("HELP"))
        {
            try
            {
                // Any exception from SendTag is swallowed, and the input is cleared either way.
                NotificationManager.Instance.SendTag(giftCode);
            }
            catch
            {
            }

            inputField.text = string.Empty;
            return;
        }

        HTTPRequest request = new HTTPRequest(new Uri(urlAPI),
            HTTPMethods.Post,
            OnRequestFinished);
        request.SetHeader("Content-Type", "application/json; charset=UTF-8");
        // The code is trimmed and upper-cased again, so the server gets the same form that the
        // HELP check saw. The JSON is built by string concatenation around productUUID.
        request.RawData = System.Text.Encoding.UTF8.GetBytes("{\"product_uuid\":\"" + productUUID
                                                                                   + "\", \"giftcode\":\"" +
                                                                                   inputField.text.Trim()
                                                                                      .ToUpper() + "\"}");
        request.Send();
    }

    private void OnRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        // A null response means the request did not complete, so the fail text is shown and no
        // gold is added.
        if (response != null)
        {
            ReadJSonData(response.DataAsText.ToString());
        }
        else
        {
            message = SoundManager.Instance.GetString("Gift code fail");
        }
        requestFinished = true;
    }

    private void ReadJSonData(string jsondata)
    {
        JSONNode node = JSON.Parse(jsondata);
        int status = node["status"].AsInt;

        // A status other than 1 or 0 leaves message as it was and awards no gold.
        if (status == 1)
        {
            valueGiftCode = node["value"].AsInt;
            // The success text is the localized string, a space, and then currency_code and cost
            // joined with no separator.
            message = SoundManager.Instance.GetString("Gift code success") + " " + node["currency_code"].Value +
                      node["cost"].Value;
        }
        else if (status == 0)
        {
            message = SoundManager.Instance.GetString("Gift code fail");
        }
    }
}
