/*
 * Declares horizontal and vertical anchor choices, each with a stretch option.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEditor;

namespace PSD2uGUI {
public enum AnchorTypeH {LEFT, CENTER, RIGHT, STRETCH_H};
public enum AnchorTypeV {TOP, MIDDLE, BOTTOM, STRETCH_V};

}
