/*
 * Fills one dialogue bubble with a speaker name, a portrait and story text. The speaker is chosen
 * by a name id, and the text has player, adviser and captain names substituted into it. Adviser
 * and captain data are static, loaded by the first Init call and shared by every bubble. The last
 * portrait and URL are remembered, so a repeated speaker neither toggles objects nor reloads its
 * texture.
 */
using static Common.Data.Datas;
using Common.Players;
using Common.Players.Enums;
using Common.Settings;
using Common.Settings.Tables;
using Engine.Datas;
using UnityEngine;
using UnityEngine.UI;

public class DoorDialogue : MonoBehaviour
{
    /// <summary>
    /// Loaded once by the first Init on any instance. GetCombineStory and the -1 and -2 cases
    /// depend on it, so some instance must call Init before SetDialogue.
    /// </summary>
    private static AdviserTable.Row _adviserData;
    private static PlayerBase _createData;

    public RawImage Role0Image;
    public RawImage Role1Image;
    public RawImage Role2Image;

    public Text NameText;
    public Text DialogText;

    /// <summary>
    /// The portrait shown by the previous SetDialogue call. It is hidden when the next speaker uses
    /// a different image slot.
    /// </summary>
    private RawImage _currentImage;
    /// <summary>
    /// Compared with the next URL so the same portrait is not loaded twice in a row.
    /// </summary>
    private string _currentUrl;

    public void Init()
    {
        if (_adviserData == null)
        {
            _adviserData = SBSettings.Adviser[UserData.Assistant];
            _createData = new PlayerBase(UserData.Captain);
        }

        if (Role0Image != null)
        {
            Role0Image.gameObject.SetActive(false);
        }

        if (Role1Image != null)
        {
            Role1Image.gameObject.SetActive(false);
        }

        if (Role2Image != null)
        {
            Role2Image.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each name id maps to a name, portrait URL, version and image slot. 0 is the player on Role0,
    /// -1 is the adviser on Role1, and -2 is the captain on Role2. -3 shows no speaker. Any other
    /// value is built as a PlayerBase with that id and shown on Role2.
    /// </summary>
    public void SetDialogue(int nameId, string story)
    {
        DialogText.text = GetCombineStory(story);

        string Name;
        string picUrl;
        int ver;
        RawImage currentRawImage;
        switch (nameId)
        {
            case 0:
                Name = UserData.NickName;
                // The player's portrait depends only on UserData.Sex, choosing one of two fixed
                // images.
                picUrl = string.Format("images/players/g/other/{0}.png", UserData.Sex == 0 ? "d1g_100" : "d0g_069");
                ver = 1;
                currentRawImage = Role0Image;
                break;
            case -1:
                Name = _adviserData.Name;
                picUrl = _adviserData.PicPath;
                ver = 1; //註: GameSetting用PicPath會直接是http路徑，自身就剖析過Ver，故 Ver=1
                currentRawImage = Role1Image;
                break;
            case -2:
                Name = _createData.Name;
                picUrl = _createData.Url(PlayerImageSize.GREAT);
                ver = _createData.PicVer;
                currentRawImage = Role2Image;
                break;
            case -3:
                Name = null;
                picUrl = null;
                ver = 0;
                currentRawImage = null;
                break;
            default:
                PlayerBase player = new PlayerBase(nameId);
                Name = player.Name;
                picUrl = player.Url(PlayerImageSize.GREAT);
                ver = player.PicVer;
                currentRawImage = Role2Image;
                break;
        }

        // An empty or null name leaves the previous name in place. For -3 the old speaker's name
        // therefore stays visible.
        if (NameText && !string.IsNullOrEmpty(Name))
        {
            NameText.text = Name;
        }

        if (_currentImage != currentRawImage && _currentImage)
        {
            _currentImage.gameObject.SetActive(false);
        }

        if (currentRawImage)
        {
            currentRawImage.gameObject.SetActive(true);
        }

        // The texture reloads only when the URL changes. For example, two lines in a row from the
        // same captain load the portrait once.
        if (currentRawImage && _currentUrl != picUrl && !string.IsNullOrEmpty(picUrl))
        {
            switch (nameId)
            {
                // The adviser's PicPath is a full path and goes through ExSetTexture. Every other
                // portrait loads from a bundle.
                case -1:
                    currentRawImage.ExSetTexture(picUrl, ver, StorageType.WeakSave);
                    break;
                default:
                    currentRawImage.ExSetTextureFromBundle(picUrl, ver, StorageType.WeakSave);
                    break;
            }
            
        }

        _currentImage = currentRawImage;
        _currentUrl = picUrl;
    }

    /// <summary>
    /// The nickname is first passed through ExCombineString. Then the literal tokens {$1}, {$2} and
    /// {$3} are replaced with the nickname, the adviser's name and the captain's name.
    /// </summary>
    private static string GetCombineStory(string story)
    {
        string result = story.ExCombineString(UserData.NickName);
        result = result.Replace("{$1}", UserData.NickName);
        result = result.Replace("{$2}", _adviserData.Name);
        result = result.Replace("{$3}", _createData.Name);
        return result;
    }
}
