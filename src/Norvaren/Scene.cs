/*
 * Abstract Unity component base that subclasses fill in to name a scene and handle show, hide and
 * back-button events.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvaren
{
	public abstract class Scene : MonoBehaviour
	{
		/// <summary>
		/// 用于触发入场动画开始和结束开启关闭 
		/// </summary>
		public CanvasGroup canvasGroup;

		public abstract string GetSceneName();

		/// <summary>
		/// Write-only; false makes canvasGroup stop catching raycasts.
		/// </summary>
		public bool Touchable { set { canvasGroup.blocksRaycasts = value; } }
		public abstract void OnCallShowScene();
		public abstract void OnCallHideScene();
		public abstract void OnSceneShowed();
		public abstract void OnSceneHided();
		public abstract void OnHardwareBackButtonPressed();
	}
}
