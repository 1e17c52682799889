using UnityEngine;
using System.Collections;

/// <summary>
/// Plays frames from a texture atlas by changing the material's UV offset and scale. Each entry of
/// m_animationIndexRanges is (first frame, last frame, frames per second), with indices into
/// imageFileName.
/// </summary>
public class SpriteSheetAnimation : MonoBehaviour
{
		public Material material;
		
		public string atlasFilePath;
		
		public string[] imageFileName;
		
		public bool enableAnimation;
		
		public int fps;
		
		public bool m_BSliding;

		public float scaleDownFactor = 1;
		
		Vector2 offset;
		
		Vector2 size;
		
		Vector2 textureAtlasSize;

		ArrayList convertedSizes = new ArrayList ();
		
		ArrayList convertedOffsets = new ArrayList ();

		int lastFrameIndex = -1;
		
		public Vector3[] m_animationIndexRanges; // vector3 (start index, end index, fps)
		
		public bool m_bAnimateOnce;

		int m_currentAnimationIndex;
		
		float m_timeForLastChange;

		int m_nTimes; // Number of times current animation played from beginning (Handler for once)

		void Start ()//Run with initial settings
		{
				if (imageFileName.Length > 0) {
						// Gives this object its own copy of the material, so later writes to
						// sharedMaterial do not reach other objects that use the same asset.
						Material childMaterial = new Material (material);
						gameObject.renderer.material = childMaterial;
						doWork ();
				}
				// Start uses range 0. If m_animationIndexRanges is empty, the index stays at 0 and
				// Update would read past the end of the array.
				SetAnimationIndex (0);
		}

		void Update ()// Change between images in the spritesheet
	{						
				if (enableAnimation == true) {
						changeToNextImage ();
				}
		}
		
		public void doWork ()// Compute the sizes and offsets, then show the first frame
		{
				createOffsetsAndSizes ();
				// Frame 0 must exist. An empty imageFileName never reaches this line from Start,
				// but a direct call with no frames throws.
				renderer.sharedMaterial.SetTextureOffset ("_MainTex", ((Vector2)(convertedOffsets [0])));// Setting the Texture I will start with
				renderer.sharedMaterial.SetTextureScale ("_MainTex", ((Vector2)(convertedSizes [0])));

		}
		
		void createOffsetsAndSizes ()// Create offset and size for each frame in the atlas
		{
				BackWork backWork = GameObject.Find ("BackWork").GetComponent<BackWork> ();
				textureAtlasSize = backWork.GetMetaDataFor (atlasFilePath);
				for (int i = 0; i < imageFileName.Length; i++) {
						Rect rect = backWork.GetRectFor (imageFileName [i], atlasFilePath);

						offset = new Vector2 (rect.x, rect.y);

						size = new Vector2 (rect.width, rect.height);
						// The quad is resized for every frame, so only the last frame's pixel size
						// decides the final scale. Example: a 200 px wide frame with factor 1
						// gives a scale of 2.
						transform.localScale = new Vector3 (size.x / (scaleDownFactor * 100), size.y / (scaleDownFactor * 100), transform.localScale.z);
						Vector2 convertedSize = new Vector2 ((size.x) / textureAtlasSize.x, (size.y) / textureAtlasSize.y);

						// Atlas rects are measured from the top, but UVs start at the bottom.
						// Example: a rect at y=100 and 50 px high in a 1024 px atlas gives 1 -
						// 100/1024 - 50/1024 ≈ 0.854.
						Vector2 convertedOffset = new Vector2 ((offset.x) / textureAtlasSize.x, 1f - ((offset.y) / textureAtlasSize.y) - convertedSize.y);

						convertedSizes.Add (convertedSize);
						convertedOffsets.Add (convertedOffset);
				}
		}

		void changeToNextImage ()// Based on frame-per-second determine the next image to use
	{

				// The frame comes from time elapsed since SetAnimationIndex, not from a counter,
				// so dropped frames do not slow the animation. Example: 1.3 s at 10 fps gives 13,
				// and with frames 4..7 that is 13 % 4 = 1, so frame 5 shows.
				int frameIndex = (int)((Time.time - m_timeForLastChange) * m_animationIndexRanges [m_currentAnimationIndex].z);
				// A range whose end is before its start would make a zero or negative modulus, so
				// it shows only its first frame.
				if (m_animationIndexRanges [m_currentAnimationIndex].y + 1 - m_animationIndexRanges [m_currentAnimationIndex].x > 0) {
						frameIndex %= (int)(m_animationIndexRanges [m_currentAnimationIndex].y + 1 - m_animationIndexRanges [m_currentAnimationIndex].x);
				} else {
						frameIndex = 0;
				}
				frameIndex += (int)m_animationIndexRanges [m_currentAnimationIndex].x;

				// The texture is set only when the frame changes. This also keeps m_nTimes from
				// counting the same frame twice.
				if (lastFrameIndex == frameIndex) {
						return;
				}
				lastFrameIndex = frameIndex;

				// The range's first frame counts a replay, so it shows a second time only after one
				// whole pass.
				if (frameIndex == (int)m_animationIndexRanges [m_currentAnimationIndex].x) {
						// animation replayed
						++m_nTimes;
				}

				// If ask to animate once
				if (m_bAnimateOnce && m_nTimes >= 2) {
						enableAnimation = false;
						frameIndex = (int)m_animationIndexRanges [m_currentAnimationIndex].y; // last frame
				}

				renderer.sharedMaterial.SetTextureOffset ("_MainTex", ((Vector2)(convertedOffsets [frameIndex])));
				renderer.sharedMaterial.SetTextureScale ("_MainTex", ((Vector2)(convertedSizes [frameIndex])));
		
		}
		
		/// <summary>
		/// Shares lastFrameIndex with the animation loop, so picking the frame that is already
		/// showing does nothing.
		/// </summary>
		public void ChangeToImageIndex (int index)// Show the image at the given index
	{	if (lastFrameIndex == index) {
						return;
				}
				lastFrameIndex = index;

				renderer.sharedMaterial.SetTextureOffset ("_MainTex", ((Vector2)(convertedOffsets [index])));
				renderer.sharedMaterial.SetTextureScale ("_MainTex", ((Vector2)(convertedSizes [index])));
		}
		
		public void SetAnimationIndex (int index)
		{
				// Out-of-range indices are ignored and the current animation keeps running. A
				// valid index restarts timing and the play count.
				if (index < m_animationIndexRanges.Length) {
						m_currentAnimationIndex = index;
						m_timeForLastChange = Time.time;
		
						m_nTimes = 0;
				}
		}

}
