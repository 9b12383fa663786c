/*
 * Renders camera_A into a 1024×512 render texture shown on this object's RawImage, and moves
 * camera_B out to TOO_FAR_POSITION. The counter never goes above zero, so this setup is reapplied
 * every frame.
 */
using UnityEngine;

using UnityEngine.UI;



namespace ZENVOVIK
{
	public class RTTManager : MonoBehaviour
	{

		public Camera camera_A;
		public Camera camera_B;


		private float counter = 0f;


		private RenderTexture rtt;
		private RawImage image;

		public void Start()
		{

			image = gameObject.GetComponent<RawImage>();

			//Create RTT
			rtt = new RenderTexture(1024, 512, 16, RenderTextureFormat.Default, RenderTextureReadWrite.Default);
			rtt.name = "OwnRTT";


			// The image stays hidden until Update has assigned the render texture to it.
			image.enabled = false;

		}

		public void Update()
		{

			if (counter <= 0f)
			{
				counter = 0f;
				if (camera_A) camera_A.targetTexture = rtt;
				if (camera_B) camera_B.transform.position = BasicDefines.TOO_FAR_POSITION;

				image.enabled = true;
				image.texture = rtt;
			}

			counter -= Time.deltaTime;

		}

		public void OnDestroy()
		{
			// Made with new, so it is not freed with the scene.
			if (rtt) Destroy(rtt);
		}


	}
}
