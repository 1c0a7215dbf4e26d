/*
 * Runs a change-password dialog. Start wires the buttons and inputs and then hides the dialog, and
 * ShowChangePWScreen resets and opens it. Submit checks the fields locally and then starts two
 * coroutines. One loads a SOAP envelope template, fills in the escaped account and passwords,
 * posts it to the configured URL and parses the reply. The other animates "Processing" and keeps
 * the buttons disabled until onRecvChangePWResult sets isRecvResponse. After a success, Close runs
 * the finish callback, leaves the game and returns to login; otherwise Close only hides the
 * dialog.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Xml;

public class IG_ChangePW : MonoBehaviour
{
    public UIButton CloseBtn;
    public UIButton SubmitBtn;

    public GameObject MainView;
    public UILabel MainMsg;

    public GameObject SuccessView;
    public UILabel SuccessMsg;

    public UIInput PWInput_Current;
    public UIInput PWInput_New;
    public UIInput PWInput_NewConfirm;

    public delegate void cbFunc();
    /// <summary>
    /// Set through SetChpwFinCB and called only from onCloseBtnClicked after a successful change;
    /// it may stay null.
    /// </summary>
    public cbFunc cbChangPWFinish;

    /// <summary>
    /// Cleared each time the screen is shown and set by onRecvChangePWResult; it decides what the
    /// close button does.
    /// </summary>
    private bool isPWChangeSuccess;
    /// <summary>
    /// Cleared before each request; the animation coroutine loops until this becomes true.
    /// </summary>
    private bool isRecvResponse;

    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
        CloseBtn.onClick.Add(new EventDelegate(new EventDelegate.Callback(onCloseBtnClicked)));
        SubmitBtn.onClick.Add(new EventDelegate(new EventDelegate.Callback(onSubmitBtnClicked)));
        PWInput_Current.onChange.Add(new EventDelegate(new EventDelegate.Callback(checkSubmitEnabled)));
        PWInput_New.onChange.Add(new EventDelegate(new EventDelegate.Callback(checkSubmitEnabled)));
        PWInput_NewConfirm.onChange.Add(new EventDelegate(new EventDelegate.Callback(checkSubmitEnabled)));

        MainView.SetActive(false);
        SuccessView.SetActive(false);

        // Hides the whole dialog until ShowChangePWScreen activates it; the listeners added above
        // stay in their lists while the object is inactive.
        gameObject.SetActive(false);
    }

    public void ShowChangePWScreen()
    {
        gameObject.SetActive(true);

        isPWChangeSuccess = false;

        MainView.SetActive(true);
        MainMsg.text = string.Empty;
        PWInput_Current.LoadValue();
        PWInput_New.LoadValue();
        PWInput_NewConfirm.LoadValue();
        // Submit stays disabled until checkSubmitEnabled sees all three fields non-empty.
        SubmitBtn.isEnabled = false;

        SuccessView.SetActive(false);
    }

    public void SetChpwFinCB(cbFunc cb)
    {
        cbChangPWFinish = cb;
    }

    public void onCloseBtnClicked()
    {
        // Only a successful change ends the session. The callback runs first, then the client
        // leaves the game and returns to login, and the dialog itself is not hidden on this path.
        if(isPWChangeSuccess)
        {
            if(cbChangPWFinish != null)
            {
                cbChangPWFinish();
            }

			//setting out game, avoid setup a void game for relogin after chanage password
			ClientNetwork.Instance.LeaveGame();

            ClientNetwork.Instance.OnReturnLogin();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void onSubmitBtnClicked()
    {
        // The mismatch check runs before the same-as-old check, so a mismatched pair reports only
        // the mismatch.
        if (PWInput_New.value != PWInput_NewConfirm.value)
        {
            MainMsg.text = "[b]New password doesn't match the confirm password.";
            return;
        }

        if (PWInput_New.value == PWInput_Current.value)
        {
            MainMsg.text = "[b]New password cannot be same as the old password.";
            return;
        }

        MainMsg.text = "[b]Processing";
        // Both coroutines run together. ieProcessing animates until onRecvChangePWResult sets
        // isRecvResponse, and every failure path in the request calls it, an immediate one too.
        isRecvResponse = false;
        // Both new-password fields are passed, so the request carries the new password twice.
        StartCoroutine(ieSendChpwRequest(ClientNetwork.Instance.m_userClient.userName, PWInput_Current.value, PWInput_New.value, PWInput_NewConfirm.value));
        StartCoroutine(ieProcessing());
    }

    /// <summary>
    /// Single completion point for every outcome of the request. It stops the animation, records
    /// success for the close button, and either shows the success view or shows the description in
    /// bold.
    /// </summary>
    public void onRecvChangePWResult(bool isSuccess, string discription)
    {
        isRecvResponse = true;
        isPWChangeSuccess = isSuccess;

        if (isPWChangeSuccess)
        {
            SuccessView.SetActive(true);
        }
        else
        {
            MainMsg.text = "[b]" + discription;
        }
    }

    /// <summary>
    /// If the result has already arrived, as with the immediate URL/host failure, the loop never
    /// runs and the buttons are disabled and re-enabled in the same call.
    /// </summary>
    private IEnumerator ieProcessing()
    {
        CloseBtn.isEnabled = false;
        SubmitBtn.isEnabled = false;

        int num = 0;

        while (!isRecvResponse)
        {
            // The modulo before the increment keeps num in 1..4; for example, 4 % 4 = 0 and then
            // 1. At 0.2 s per step, a full dot cycle takes 0.8 s.
            num %= 4;
            num++;
            switch (num)
            {
                case 1:
                    MainMsg.text = "[b]Processing   ";
                    break;
                case 2:
                    MainMsg.text = "[b]Processing.  ";
                    break;
                case 3:
                    MainMsg.text = "[b]Processing.. ";
                    break;
                case 4:
                    MainMsg.text = "[b]Processing...";
                    break;
            }
            yield return new WaitForSeconds(0.2f);
        }

        // Both buttons are re-enabled whatever the result, so a failed attempt can be submitted
        // again.
        CloseBtn.isEnabled = true;
        SubmitBtn.isEnabled = true;
    }

    private IEnumerator ieSendChpwRequest(string sPlayerAC, string sOldPW, string sNewPW, string sNewPW2)
    {
        string ChpwURL = lannelio.GameConfig_IG.instance.GetChangePWURL();
        string ChpwHost = lannelio.GameConfig_IG.instance.GetChangePWHost();
        string ChpwEnvelop = string.Empty;

        // This failure runs synchronously inside StartCoroutine, before ieProcessing is started,
        // so isRecvResponse is already true when the animation begins.
        if (ChpwURL == string.Empty || ChpwHost == string.Empty)
        {
            onRecvChangePWResult(false, "Sorry, Change password URL/Host is not exist!");
            yield break;
        }

        //Loading ChangePWAsmx.xml
        string filepath;
        // The template comes from StreamingAssets on web player, editor and Android, and from the
        // folder above the data folder on other platforms.
        if (Application.isWebPlayer)
        {
            filepath = Application.streamingAssetsPath + "/ChangePWAsmx.xml";
        }
        else if (Application.isEditor)
        {
            filepath = Application.streamingAssetsPath + "/ChangePWAsmx.xml";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            filepath = Application.streamingAssetsPath + "/ChangePWAsmx.xml";
        }
        else
        {
            filepath = Application.dataPath + "/../ChangePWAsmx.xml";
        }

        WWW xml_file;
        if (!Application.isWebPlayer && Application.platform != RuntimePlatform.Android)
            xml_file = new WWW("file://" + filepath);
        else
            xml_file = new WWW(filepath);

        yield return xml_file;

        if (xml_file.error != null)
        {
            onRecvChangePWResult(false, "ChangePWAsmx.xml Read Error!");
            yield break;
        }

        string xmlString = xml_file.text;
        // Each placeholder word in the template is replaced with an XML-escaped value, so
        // characters such as < or & in a password are written as entities.
        xmlString = xmlString.Replace("mPlayerAccount", System.Security.SecurityElement.Escape(sPlayerAC));
        xmlString = xmlString.Replace("mOldPassword", System.Security.SecurityElement.Escape(sOldPW));
        xmlString = xmlString.Replace("mNewPassword1", System.Security.SecurityElement.Escape(sNewPW));
        xmlString = xmlString.Replace("mNewPassword2", System.Security.SecurityElement.Escape(sNewPW2));
        ChpwEnvelop = xmlString;

        //UPLOAD XML
        byte[] ChpwEnvelopByteArr = System.Text.Encoding.UTF8.GetBytes(ChpwEnvelop);
        Hashtable ChpwHeaders = new Hashtable();
        ChpwHeaders.Add("Host", ChpwHost);
        ChpwHeaders.Add("Content-type", "application/soap+xml; charset=utf-8");
        // The length is the UTF-8 byte count, not the character count; a non-ASCII character adds
        // more than one byte.
        ChpwHeaders.Add("Content-Length", ChpwEnvelopByteArr.Length);

        WWW ChpwRequest = new WWW(ChpwURL, ChpwEnvelopByteArr, ChpwHeaders);
        yield return ChpwRequest;

        if (ChpwRequest.error != null)
        {
            onRecvChangePWResult(false, "ChangePassWord Request Read Error!");
            yield break;
        }

        try
        {
            // Any exception while parsing the reply is reported with one generic message.
            checkChpwResult(System.Text.Encoding.UTF8.GetString(ChpwRequest.bytes));
        }
        catch (System.Exception)
        {
            onRecvChangePWResult(false, "ChpwResultXml Can't be load!");
        }

        yield break;
    }

    private void checkSubmitEnabled()
    {
        // Runs on every change to any of the three fields. It only checks for emptiness; the
        // values are compared only on submit.
        if (PWInput_Current.value != string.Empty && PWInput_New.value != string.Empty && PWInput_NewConfirm.value != string.Empty)
        {
            SubmitBtn.isEnabled = true;
        }
        else
        {
            SubmitBtn.isEnabled = false;
        }
    }

    private void checkChpwResult(string resultXml)
    {
        Debug.Log("Change Password ResultXml: \n" + resultXml);
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, LoadXml does not fetch external resources referenced by the reply.
        xmlDoc.XmlResolver = null;
        // LoadXml throws on malformed text before the null check below is reached; the caller
        // then reports the failure.
        xmlDoc.LoadXml(resultXml);

        if (resultXml != null)
        {
            XmlNamespaceManager xmlNamespace = new XmlNamespaceManager(xmlDoc.NameTable);
            // The prefixes apply only to these lookups. Only chpw is used in the XPath below, and
            // its URI must match the reply's namespace exactly.
            xmlNamespace.AddNamespace("soap", "http://www.w3.org/2003/05/soap-envelope");
            xmlNamespace.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            xmlNamespace.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
            xmlNamespace.AddNamespace("chpw", "http://tempuri.org/");

            XmlNode ChpwResultPath = xmlDoc.SelectSingleNode("//chpw:ChangePlayerPasswordFor7PKResult", xmlNamespace);
            XmlNode ChpwDisPath = xmlDoc.SelectSingleNode("//chpw:sMsgContent", xmlNamespace);

            // A result of 0 means success. A missing node or non-numeric text throws here, and the
            // caller reports the failure.
            if (int.Parse(ChpwResultPath.InnerText) == 0)
            {
                // A missing sMsgContent node also throws on either branch, and the caller reports
                // it.
                onRecvChangePWResult(true, ChpwDisPath.InnerText);
            }
            else
            {
                // A failure shows the server's message with the code in brackets; for example,
                // code 2 gives "message (2)".
                onRecvChangePWResult(false, ChpwDisPath.InnerText + " (" + ChpwResultPath.InnerText + ")");
            }
        }
        else
        {
            onRecvChangePWResult(false, "ChpwResultXml Can't be load!");
        }
    }

}
