/*
 * Drives one trophy slot in the UI. InitObject takes the server's status and millisecond
 * timestamps as strings, converts the times to seconds, and sets up the slot's visuals and click
 * handler for the closed state (status 0) or the in-progress countdown (status 1); any other
 * status hides the object. While a slot is in progress, EverySecondUpdate is attached to
 * TrophyManager's everySecond event to move the slider and time label, and OnExpire switches the
 * slot to an openable state (status 2). Clicks start coroutines that post to the start, open or
 * paid-open endpoints. Their replies update win counts, re-run InitObject with new slot data, or
 * hand the payload to TrophyManager and then restart or hide the slot.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using AMUtils;

public class TrophyObject : MonoBehaviour
{
    public Image image;
    public Slider slider;
    public Text timeLabel;
    public Text activeTimeLabel;
    public Button button;
    public Image readyToOpenPad;
    public Image shadowImage;

    /// <summary>
    /// Seconds after InitObject divides the millisecond strings by 1000, with -1 when the server
    /// sent nothing; openTime holds the research duration rather than a point in time.
    /// </summary>
    private long endTime, startTime, openTime;

    public int slotID;
    /// <summary>
    /// Numeric trophy type taken from the digits of the server's type string; it is sent as TYPE in
    /// every request and picks the box sprite for types 3 and 4.
    /// </summary>
    private int type;

    /// <summary>
    /// Win progress for the win slot (slotID 1); -1 means no value was supplied, which
    /// WinTrophyUpdate treats as nothing to show.
    /// </summary>
    private int currentWin;
    private int needWin;

    /// <summary>
    /// These stop a second start or open request from being posted while one is pending;
    /// sendOpenReq is shared by the normal and the paid open, so either one blocks the other.
    /// </summary>
    private bool sendStartReq = false;
    private bool sendOpenReq = false;

    /// <summary>
    /// Records whether EverySecondUpdate is attached to TrophyManager.everySecond, so every
    /// subscribe and unsubscribe happens once and no handler stays attached after the slot leaves
    /// the in-progress state.
    /// </summary>
    private bool everySecondSubscribed = false;

    /// <summary>
    /// Shared by all slots: when false, a closed slot's click offers only the paid open instead of
    /// starting research, and its label reads "waiting".
    /// </summary>
    public static bool canStartProgress = true;

    /// <summary>
    /// Value of canStartProgress that FixedUpdate last applied to the label; null forces a refresh
    /// on the next FixedUpdate.
    /// </summary>
    private bool? canStartProgressFlag = null;

    /// <summary>
    /// 0 closed, 1 in progress, 2 ready to open, -1 hidden or reset.
    /// </summary>
    public int status = -1;

    /// <summary>
    /// Key for the TrophyManager timer calls and the value OnExpire compares its argument against.
    /// </summary>
    private string ID
    {
        get
        {
            return slotID.ToString();
        }
    }

    /// <summary>
    /// The shadow image is shown only while this slot is disabled, and hidden again when it is
    /// enabled.
    /// </summary>
    void OnEnable()
    {
        if (shadowImage != null)
            shadowImage.enabled = false;
    }

    void OnDisable()
    {
        if (shadowImage != null)
            shadowImage.enabled = true;
    }

    /// <summary>
    /// Runs only for closed slots and rewrites the label only when the shared flag differs from the
    /// value last applied, so the "research"/"waiting" text follows canStartProgress without
    /// writing the text every step.
    /// </summary>
    void FixedUpdate()
    {
        if (status == 0)
        {
            if (canStartProgressFlag != canStartProgress || canStartProgressFlag == null)
            {
                canStartProgressFlag = canStartProgress;
                if (canStartProgress)
                {
                    if (timeLabel != null)
                    {
                        timeLabel.text = Localization.instance.GetTextByKey("research");
                    }
                }
                else
                {
                    if (timeLabel != null)
                    {
                        timeLabel.text = Localization.instance.GetTextByKey("waiting");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the request flags and the tick subscription before applying the new state, so it can
    /// be called again on the same object, as the coroutines do with each server reply. Times
    /// arrive as milliseconds and an empty string gives -1.
    /// </summary>
    public void InitObject(int _slotID, string _type, string _status, string _startTime, string _endTime, string _openTime, int _currentWin = -1, int _needWin = -1)
    {
        sendStartReq = false;
        sendOpenReq = false;

        if (everySecondSubscribed)
        {
            TrophyManager.instance.everySecond -= EverySecondUpdate;
            everySecondSubscribed = false;
        }

        if (readyToOpenPad != null)
            readyToOpenPad.gameObject.SetActive(false);

        // Keeps only the digits, so a value like "type3" becomes 3; a string without digits makes
        // int.Parse throw.
        type = int.Parse(new string(_type.Where(c => char.IsDigit(c)).ToArray()));
        slotID = _slotID;

        currentWin = _currentWin;
        needWin = _needWin;

        // Falls back to a Button on the same GameObject when none is assigned.
        if (button == null)
            button = GetComponent<Button>();

        if (string.IsNullOrEmpty(_endTime))
            endTime = -1;
        else
            endTime = long.Parse(_endTime) / 1000;

        if (string.IsNullOrEmpty(_startTime))
            startTime = -1;
        else
            startTime = long.Parse(_startTime) / 1000;

        if (string.IsNullOrEmpty(_openTime))
            openTime = -1;
        else
            openTime = long.Parse(_openTime) / 1000;

        // An open time of zero means the duration comes from the two timestamps: start 1000000 ms
        // and end 1600000 ms become 1000 s and 1600 s, giving openTime 600.
        if (openTime == 0)
            openTime = endTime - startTime;

        // Only "CLOSE" and "InProgress" are handled; any other status hides the object and returns
        // before the sprite is chosen.
        switch (_status)
        {
            case "CLOSE":
                {
                    status = 0;

                    gameObject.SetActive(true);
                    if (slider != null)
                    {
                        slider.gameObject.SetActive(false);
                    }
                    // The label is shown only when there is a positive duration. When the label
                    // sits inside its own container, the container is toggled instead of the
                    // label; the same pattern repeats in the later methods.
                    if (timeLabel != null && openTime > 0)
                    {
                        if (timeLabel.transform.parent != this.transform)
                        {
                            timeLabel.transform.parent.gameObject.SetActive(true);
                        }
                        else
                        {
                            timeLabel.gameObject.SetActive(true);
                        }
                        timeLabel.text = Localization.instance.GetTextByKey("research");
                    }
                    if (button != null)
                    {
                        button.onClick.RemoveAllListeners();
                        // The handler captures the _slotID passed to this call. When starting is
                        // blocked, only slots above 1 get the paid open; clicks on slots 0 and 1
                        // then do nothing.
                        button.onClick.AddListener(() =>
                        {
                            if (!canStartProgress)
                            {
                                if (_slotID > 1)
                                {
                                    if (TrophyManager.instance.startTrophyDialogPopup != null)
                                    {
                                        // A closed slot has no end time yet, so it passes the end a
                                        // research started now would have, as the in-progress click
                                        // passes endTime. The cost basis is the third argument.
                                        TrophyManager.instance.startTrophyDialogPopup.OpenDialogPanel(image.sprite, TrophyManager.TimeToString(openTime), TrophyManager.instance.localTime + openTime, ForseOpenTrophy, type);
                                    }
                                    else
                                    {
                                        ForseOpenTrophy();
                                    }
                                }
                            }
                            else
                            {
                                // Starting is allowed, so the click starts research, through the
                                // confirmation dialog when one is assigned.
                                if (TrophyManager.instance.startTrophyDialogPopup != null)
                                {
                                    TrophyManager.instance.startTrophyDialogPopup.OpenDialogPanel(image.sprite, TrophyManager.TimeToString(openTime), StartTrophy, type);
                                }
                                else
                                {
                                    StartTrophy();
                                }
                            }
                        });
                    }

                    // Clearing the flag makes FixedUpdate apply the current canStartProgress text
                    // on its next run, even if the value has not changed.
                    canStartProgressFlag = null;
                }
                break;
            case "InProgress":
                {
                    status = 1;

                    gameObject.SetActive(true);

                    if (button != null)
                    {
                        button.onClick.RemoveAllListeners();
                        // While in progress, a click offers the paid open with the remaining time
                        // endTime minus localTime; slots 0 and 1 ignore the click.
                        button.onClick.AddListener(() =>
                        {
                            if (_slotID > 1)
                            {
                                if (TrophyManager.instance.startTrophyDialogPopup != null)
                                {
                                    TrophyManager.instance.startTrophyDialogPopup.OpenDialogPanel(image.sprite, TrophyManager.TimeToString(endTime - TrophyManager.instance.localTime), endTime, ForseOpenTrophy, type);
                                }
                                else
                                {
                                    ForseOpenTrophy();
                                }
                            }
                        });
                    }

                    // Subscribes once, then calls the handler right away so the slider and label
                    // are correct before the first tick.
                    if (!everySecondSubscribed)
                    {
                        TrophyManager.instance.everySecond += EverySecondUpdate;
                        everySecondSubscribed = true;
                    }

                    EverySecondUpdate();
                }
                break;
            default:
                {
                    status = -1;
                    gameObject.SetActive(false);
                }
                return;
        }

        // Types other than 3 and 4 keep whatever sprite the image already has.
        if (image != null)
            switch (type)
            {
                case 3: image.sprite = Resources.Load<Sprite>("trophy/box_1"); break;
                case 4: image.sprite = Resources.Load<Sprite>("trophy/box_2"); break;
                default: break;
            }
    }

    /// <summary>
    /// Ignores ids of other slots. It removes the slot's timer and stops the ticks; the win slot
    /// then shows its win progress, while other slots show "open", the ready pad, and a button
    /// bound to OpenTrophy.
    /// </summary>
    public void OnExpire(string _id)
    {
        if (_id == ID)
        {
            //show open state
            status = 2;
            TrophyManager.instance.RemoveTimer(ID);
            if (everySecondSubscribed)
            {
                TrophyManager.instance.everySecond -= EverySecondUpdate;
                everySecondSubscribed = false;
            }
            // The win slot becomes openable through its win counts, not through the timer.
            if (slotID == 1)
            {
                WinTrophyUpdate();
            }
            else
            {
                if (slider != null)
                {
                    slider.gameObject.SetActive(false);
                }
                if (timeLabel != null)
                {
                    if (timeLabel.transform.parent != this.transform)
                    {
                        timeLabel.transform.parent.gameObject.SetActive(true);
                    }
                    else
                    {
                        timeLabel.gameObject.SetActive(true);
                    }
                    timeLabel.text = Localization.instance.GetTextByKey("open");

                    if (readyToOpenPad != null)
                        readyToOpenPad.gameObject.SetActive(true);
                }
                if (button != null)
                {
                    button.onClick.RemoveAllListeners();
                    button.onClick.AddListener(OpenTrophy);
                }

                if (everySecondSubscribed)
                {
                    TrophyManager.instance.everySecond -= EverySecondUpdate;
                    everySecondSubscribed = false;
                }
            }
        }
    }

    /// <summary>
    /// Chooses one of three displays. Enough wins gives the open state and a button bound to
    /// OpenTrophy. Valid counts below the target set the slider to the ratio and the text to
    /// "current/need", so 2 of 5 gives 0.4 and "2/5". A missing value (currentWin below 0 or
    /// needWin not positive) hides the slider and time label and leaves activeTimeLabel's text as
    /// it was. The needWin &gt; 0 test also keeps the ratio from dividing by zero.
    /// </summary>
    private void WinTrophyUpdate()
    {
        bool isOpenState = false;

        if (currentWin >= 0 && needWin > 0)
        {
            isOpenState = currentWin >= needWin;
        }

        if (isOpenState)
        {
            if (slider != null)
            {
                slider.gameObject.SetActive(false);
            }
            if (timeLabel != null)
            {
                if (timeLabel.transform.parent != this.transform)
                {
                    timeLabel.transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    timeLabel.gameObject.SetActive(true);
                }
                timeLabel.text = Localization.instance.GetTextByKey("open");

                if (readyToOpenPad != null)
                    readyToOpenPad.gameObject.SetActive(true);
            }

            if (button != null)
            {
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(OpenTrophy);
            }
        }
        else if (currentWin >= 0 && needWin > 0)
        {
            if (slider != null)
            {
                slider.gameObject.SetActive(true);
                slider.value = (float)currentWin / needWin;
            }
            if (timeLabel != null)
            {
                timeLabel.gameObject.SetActive(false);
            }
            if (activeTimeLabel != null)
            {
                if (activeTimeLabel.transform.parent != this.transform)
                {
                    activeTimeLabel.transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    activeTimeLabel.gameObject.SetActive(true);
                }
                activeTimeLabel.text = currentWin.ToString() + "/" + needWin.ToString();
            }
        }
        else
        {
            if (slider != null)
            {
                slider.gameObject.SetActive(false);
            }
            if (activeTimeLabel != null)
            {
                activeTimeLabel.gameObject.SetActive(true);
            }
            if (timeLabel != null)
            {
                if (timeLabel.transform.parent != this.transform)
                {
                    timeLabel.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    timeLabel.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The slider shows the elapsed fraction: with openTime 600 and 150 s remaining it is (600 -
    /// 150) / 600 = 0.75; it is skipped when openTime is not positive. The remaining time goes to
    /// activeTimeLabel when one exists, hiding timeLabel, and to timeLabel otherwise.
    /// </summary>
    private void EverySecondUpdate()
    {
        //update slider
        long remTime = endTime - TrophyManager.instance.localTime;
        if (slider != null && openTime > 0)
        {
            slider.gameObject.SetActive(true);
            slider.value = (float)((double)(openTime - remTime) / openTime);
        }

        if (activeTimeLabel != null)
        {
            activeTimeLabel.text = TrophyManager.TimeToString(remTime);

            if (timeLabel != null)
            {
                if (timeLabel.transform.parent != this.transform)
                {
                    timeLabel.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    timeLabel.gameObject.SetActive(false);
                }
            }
        }
        else if (timeLabel != null)
        {
            if (timeLabel.transform.parent != this.transform)
            {
                timeLabel.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                timeLabel.gameObject.SetActive(true);
            }
            timeLabel.text = TrophyManager.TimeToString(remTime);
        }
    }

    /// <summary>
    /// Ignored while an open or paid-open request is still pending.
    /// </summary>
    private void OpenTrophy()
    {
        if (!sendOpenReq)
        {
            StartCoroutine(IEOpenTrophy());
        }
    }

    /// <summary>
    /// Posts the open request, using a separate endpoint for the win slot, and polls isDone once
    /// per frame. The pending flag is cleared as soon as the reply arrives, before parsing, so the
    /// OpenTrophy call further down can post again.
    /// </summary>
    private IEnumerator IEOpenTrophy()
    {
        sendOpenReq = true;
        WWWForm form = new WWWForm();
        form.AddField("UID", BaseProfile.instance.uniqueid);
        form.AddField("TYPE", type);
        form.AddField("SLOT_ID", slotID);
        form.AddField("MODE", "really");
        WWW www;
        if (slotID == 1) //win slot
        {
            www = new WWW(LoginManager.serverURL + "api/method/open_win_trophy", form);
        }
        else
        {
            www = new WWW(LoginManager.serverURL + "api/method/open_trophy", form);
        }
        while (!www.isDone)
        {
            yield return null;
        }
        sendOpenReq = false;
        if (www.error == null)
        {
            Debug.Log(www.text);
            string wwwString = www.text;
            www.Dispose();
            // A reply containing "Error" is dropped with no popup, and the slot stays as it was.
            if (wwwString.Contains("Error"))
            {
                yield break;
            }

            AMJSONObject jobj = new AMJSONObject(wwwString, false);
            // Replies are told apart by their fields: win counts mean the win slot has not reached
            // its target, and the slot is redrawn with the new counts.
            if (jobj.HasField("win") && jobj.HasField("need_win"))//IT WIN TROPHY, not OPEN
            {
                currentWin = (int)jobj.GetField("win").n;
                needWin = (int)jobj.GetField("need_win").n;

                WinTrophyUpdate();
            }
            else if (jobj.HasFields(new string[] { "slot_id", "server_time", "end_time", "start_time", "COUNT", "STATUS" }))// IT anotherTASK Slot, not OPEN
            {
                TrophyManager.instance.serverTimeStamp = jobj.GetField("server_time").str;
                TrophyManager.instance.RefreshTimer(ID, jobj.GetField("end_time").str);
                // COUNT is passed as the open time in milliseconds, which sets the new countdown
                // length.
                InitObject((int)jobj.GetField("slot_id").n, type.ToString(), jobj.GetField("STATUS").str, jobj.GetField("start_time").str, jobj.GetField("end_time").str, ((long)jobj.GetField("COUNT").n).ToString());
            }
            else // IT OPEN
            {
                // Any other reply is the opened trophy and goes to TrophyManager. Free slot 0 then
                // starts new research and win slot 1 posts another open, which can return the win
                // counts. Other slots are hidden, and calling OnDestroy directly drops their tick
                // subscription.
                InfoPopupController.HideErrors();
                TrophyManager.instance.OpenTrophyByWWWString(wwwString);
                switch (slotID)
                {
                    case 0:
                        AnalytiAll.EventManager.LogEvent("Open Trophy - Free Trophy");
                        StartTrophy();
                        break;
                    case 1:
                        AnalytiAll.EventManager.LogEvent("Open Trophy - Win Trophy");
                        OpenTrophy();
                        break;
                    default:
                        AnalytiAll.EventManager.LogEvent("Open Trophy - Slot(" + slotID + ") Trophy");
                        gameObject.SetActive(false);
                        OnDestroy();
                        break;
                }
            }
        }
        else
        {
            // Connection failures are logged and shown through the connection error popup; since
            // the flag is already cleared, the player can retry.
            Debug.Log(www.error);
            AnalytiAll.EventManager.LogEvent("Open Trophy - Error", Main.toDictionary("connection error", www.error));
            www.Dispose();
            InfoPopupController.ThrowConnectionError(false);
        }
    }

    /// <summary>
    /// Does nothing while a request is pending or when gold is below the cost, and shows nothing to
    /// the player in either case.
    /// </summary>
    private void ForseOpenTrophy()
    {
        // The gold check runs on the client using the same cost function that is deducted on
        // success, so both depend on endTime. A closed slot (endTime -1) is priced as if started now.
        if (!sendOpenReq && BaseProfile.instance.gold >= TrophyBalance.GetForseOpenCost(endTime < 0 ? TrophyManager.instance.localTime + openTime : endTime))
        {
            StartCoroutine(IEForseOpenTrophy());
        }
    }

    /// <summary>
    /// Follows the same flow as IEOpenTrophy but posts to the paid endpoint; gold is deducted on
    /// the client only in the opened branch, after the server replies.
    /// </summary>
    private IEnumerator IEForseOpenTrophy()
    {
        sendOpenReq = true;
        WWWForm form = new WWWForm();
        form.AddField("UID", BaseProfile.instance.uniqueid);
        form.AddField("TYPE", type);
        form.AddField("SLOT_ID", slotID);
        form.AddField("MODE", "really");
        WWW www = new WWW(LoginManager.serverURL + "api/method/open_pay_trophy", form);
        while (!www.isDone)
        {
            yield return null;
        }
        sendOpenReq = false;
        if (www.error == null)
        {
            Debug.Log(www.text);
            string wwwString = www.text;
            www.Dispose();
            if (wwwString.Contains("Error"))
            {
                yield break;
            }

            AMJSONObject jobj = new AMJSONObject(wwwString, false);
            if (jobj.HasField("win") && jobj.HasField("need_win"))
            {
                currentWin = (int)jobj.GetField("win").n;
                needWin = (int)jobj.GetField("need_win").n;

                WinTrophyUpdate();
            }
            else if (jobj.HasFields(new string[] { "slot_id", "server_time", "end_time", "start_time", "COUNT", "STATUS" })) //IT RESTART TASK, not OPEN
            {
                TrophyManager.instance.serverTimeStamp = jobj.GetField("server_time").str;
                TrophyManager.instance.RefreshTimer(ID, jobj.GetField("end_time").str);
                InitObject((int)jobj.GetField("slot_id").n, type.ToString(), jobj.GetField("STATUS").str, jobj.GetField("start_time").str, jobj.GetField("end_time").str, ((long)jobj.GetField("COUNT").n).ToString());
            }
            else //IT OPEN
            {
                InfoPopupController.HideErrors();

                // The timer is removed before the gold deduction and hand-off, so no expiry fires
                // for a trophy that is already open.
                status = 2;
                TrophyManager.instance.RemoveTimer(ID);
                BaseProfile.instance.gold -= TrophyBalance.GetForseOpenCost(endTime < 0 ? TrophyManager.instance.localTime + openTime : endTime);
                TrophyManager.instance.OpenTrophyByWWWString(wwwString);
                // Slot 0 starts new research, slot 1 continues through the normal open request,
                // and other slots are hidden with their subscription dropped.
                switch (slotID)
                {
                    case 0:
                        StartTrophy();
                        break;
                    case 1:
                        OpenTrophy();
                        break;
                    default:
                        AnalytiAll.EventManager.LogEvent("Forse Open Trophy - Slot(" + slotID + ") Trophy");
                        gameObject.SetActive(false);
                        OnDestroy();
                        break;
                }
            }
        }
        else
        {
            AnalytiAll.EventManager.LogEvent("Forse Open Trophy - Error", Main.toDictionary("connection error", www.error));
            www.Dispose();
            InfoPopupController.ThrowConnectionError(false);
        }
    }

    /// <summary>
    /// Ignored while a start request is pending.
    /// </summary>
    private void StartTrophy()
    {
        if (!sendStartReq)
        {
            StartCoroutine(IEStartTrophy());
        }
    }

    /// <summary>
    /// Posts the start request; sendStartReq stays set until the reply is handled, and every exit
    /// path clears it: error text, missing fields, connection failure and success.
    /// </summary>
    private IEnumerator IEStartTrophy()
    {
        sendStartReq = true;
        WWWForm form = new WWWForm();
        form.AddField("UID", BaseProfile.instance.uniqueid);
        form.AddField("TYPE", type);
        form.AddField("SLOT_ID", slotID);
        form.AddField("MODE", "really");
        WWW www = new WWW(LoginManager.serverURL + "api/method/start_trophy", form);
        while (!www.isDone)
        {
            yield return null;
        }
        if (www.error == null)
        {
            if (www.text.Contains("Error"))
            {
                sendStartReq = false;
                www.Dispose();
                yield break;
            }
            InfoPopupController.HideErrors();
            AMJSONObject jobj = new AMJSONObject(www.text, false);
            www.Dispose();
            // These are the fields that InitObject and the timer calls below read; a reply without
            // them is logged and shown as an unknown error instead of being applied.
            string[] fieldsToVerify = { "slot_id", "server_time", "end_time", "start_time", "COUNT", "STATUS" };
            if (!jobj.HasFields(fieldsToVerify))
            {
                AnalytiAll.EventManager.LogEvent("Start Trophy - Error", Main.toDictionary("bad json (required fields is not present)", jobj.ToString()));
                InfoPopupController.ThrowUnknownError(false);
                sendStartReq = false;
                yield break;
            }
            TrophyManager.instance.serverTimeStamp = jobj.GetField("server_time").str;

            // Rebuilds the slot from the reply; an "InProgress" status here subscribes the tick
            // and starts the countdown.
            InitObject((int)jobj.GetField("slot_id").n, type.ToString(), jobj.GetField("STATUS").str, jobj.GetField("start_time").str, jobj.GetField("end_time").str, ((long)jobj.GetField("COUNT").n).ToString());

            // Only slots above 1 get a start event logged.
            switch (slotID)
            {
                case 0:
                    break;
                case 1:
                    break;
                default:
                    AnalytiAll.EventManager.LogEvent("Start Trophy - Slot(" + slotID + ") Trophy");
                    break;
            }

            // The notification delay is the research length in seconds: start 1000000 ms and end
            // 1600000 ms give 1000 and 1600, so the delay is 600.
            TrophyManager.instance.RefreshTimer(ID, jobj.GetField("end_time").str);
            long eTime = long.Parse(jobj.GetField("end_time").str);
            long strTime = long.Parse(jobj.GetField("start_time").str);
            eTime /= 1000;
            strTime /= 1000;
            NotificationSetter.instance.delaySeconds = Mathf.CeilToInt(eTime - strTime);
            NotificationSetter.instance.SetNotifWithDialog();
        }
        else
        {
            Debug.Log(www.error);
            AnalytiAll.EventManager.LogEvent("Start Trophy - Error", Main.toDictionary("connection error", www.error));
            www.Dispose();
            InfoPopupController.ThrowConnectionError(false);
            sendStartReq = false;
            yield break;
        }
        sendStartReq = false;
    }

    /// <summary>
    /// Unity calls this on destruction, and the open coroutines also call it directly after hiding
    /// a slot. It resets the status and unsubscribes so TrophyManager's event keeps no handler for
    /// this object.
    /// </summary>
    void OnDestroy()
    {
        status = -1;
        if (everySecondSubscribed)
        {
            TrophyManager.instance.everySecond -= EverySecondUpdate;
            everySecondSubscribed = false;
        }
    }
}
