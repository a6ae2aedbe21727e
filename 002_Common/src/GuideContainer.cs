/*
 * Shows one tutorial background picture and, when clicked, asks the GuideController that created
 * it to advance a step.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.Datas;

public class GuideContainer : MonoBehaviour {
		[HeavyDutyInspector.Comment("教學底圖",HeavyDutyInspector.CommentType.Info)]
		public RawImage GuidePic;

		private GuideController Controll;

		/// <summary>
		/// A null controller leaves any earlier one in place; with none set, clicks do nothing.
		/// </summary>
		public void init(string path,GuideController controll= null) {
				if(controll){
						this.Controll = controll;
				}
				loadGuidePic(path);
		}

		private void loadGuidePic(string path) {
				GuidePic.ExSetTexture(path, 1, StorageType.WeakSave);
		}

		public void onClickGuide() {
				if(Controll!= null) {
						Controll.updateStep();
				}
		}
}
