/*
 * Shows a text tip. ShowTip wraps the string into lines of a fixed width, writes it to TipText and
 * places a click mask under the scene's "Canvas". HideTip plays the hide animation and removes
 * that mask. The mask is held in a static field, so all instances share one mask at a time.
 */
using UnityEngine;

public class TextTipController : TipBase {

    public UnityEngine.UI.Text TipText;

    /// <summary>
    /// Line width in two-unit characters. ShowTip doubles it, so 20 gives 40 length units per line,
    /// for example 20 characters for which ExCalcLength returns 2.
    /// </summary>
    int AutoNewLineCount = 20;

    static GameObject mask;

    public override void ShowTip(string tip) {

        if (string.IsNullOrEmpty(tip)) return;

        // 因為是漢字 所以認為是兩個長度
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        int length = 0;
        int maxLength = AutoNewLineCount * 2;

        // lineFlag defers each break. The line break is written only before the next appended
        // character, so a wrap or '\n' at the very end adds no trailing empty line. Consecutive
        // '\n' characters collapse into a single break.
        bool lineFlag = false;
        for (int i = 0; i < tip.Length; i++) {
            var c = tip[i];
            if (c == '\n') {
                lineFlag = true;
                continue;
            }
             
            if (lineFlag) {
                length = 0;
                lineFlag = false;
                sb.AppendLine();
            }

            sb.Append(c);
            length += c.ExCalcLength();

            // Looks one character ahead so that a character which would push the line past
            // maxLength starts the next line instead. For example, at length 39 of 40, a next
            // character worth 2 units sets the break now.
            if (i < tip.Length - 2) {
                var newLength = length + tip[i + 1].ExCalcLength();
                if (newLength > maxLength) {
                    lineFlag = true;
                } else {
                    lineFlag = (length >= maxLength);
                }
            } else {
                lineFlag = (length >= maxLength);
            }

        }


        TipText.text = sb.ToString();
        GameObject canvas = GameObject.Find("Canvas");
        // Each shown tip replaces any earlier mask with a new one under "Canvas"; it is kept in
        // the static field for removal.
        if (mask != null) {
            Destroy(mask);
        }
        mask = canvas.ExAddChild(TipMask2Prefab);
    }

    public void HideTip() {
        this.GetComponent<Animator>().SetTrigger("Tip_Hide");
        if (mask != null) {
            Destroy(mask);
            mask = null;
        }        
    }

    public override void UpdateTip(string str) {
        TipText.text = str;
    }

    private GameObject TipMaskPrefab {
        get {
            GameObject prefab =
                (GameObject)Resources.Load("Tip/TipMask", typeof(GameObject));
            return prefab;
        }
    }

    private GameObject TipMask2Prefab {
        get {
            GameObject prefab =
                (GameObject)Resources.Load("Tip/TipMask2", typeof(GameObject));
            return prefab;
        }
    }
}
