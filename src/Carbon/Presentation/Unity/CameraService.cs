using System;
using UnityEngine;

namespace Carbon.Presentation.Unity
{
	/// <summary>
	/// Sits on the camera's GameObject and tells its listeners, once a frame from LateUpdate (after the camera has been
	/// moved in Update), that the camera is in its final place for the frame. Screen-space work such as the UI data
	/// binder's update hangs off <see cref="PostCameraMove"/>.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class CameraService : MonoBehaviour
	{
		private Camera mCamera;

		public event Action<Camera> PostCameraMove;

		private void Awake()
		{
			mCamera = GetComponent<Camera>();
		}

		private void LateUpdate()
		{
			if (mCamera == null)
			{
				mCamera = GetComponent<Camera>();
			}

			Action<Camera> postCameraMove = PostCameraMove;
			if (postCameraMove != null)
			{
				postCameraMove(mCamera);
			}
		}
	}
}
