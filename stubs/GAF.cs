// Stand-in for the GAF animation package (GAF.Core): a clip of 40 frames that moves one frame a frame
// while playing. Draws nothing; only the members that the pages and host/ call.
using System;
using UnityEngine;

namespace GAF.Core {
	public enum GAFWrapMode { Once, Loop }

	public interface IGAFMovieClip {
	}

	public class GAFMovieClip : MonoBehaviour, IGAFMovieClip {
		const int frames = 40;
		GAFWrapMode wrapMode = GAFWrapMode.Loop;
		bool playing;
		int frame = 1;

		/// <summary>Raised when a clip played Once reaches its end.</summary>
		public event Action<IGAFMovieClip> on_stop_play;

		public int currentFrameNumber { get { return frame; } }

		public bool isPlaying() {
			return playing;
		}

		public void setAnimationWrapMode(GAFWrapMode mode) {
			wrapMode = mode;
		}

		/// <summary>Goes on from the current frame; a clip stopped at its end starts again.</summary>
		public void play() {
			if (frame == frames) frame = 1;
			playing = true;
		}

		public void stop() {
			playing = false;
		}

		void Update() {
			if (!playing) return;
			if (frame < frames) {
				frame++;
			} else if (wrapMode == GAFWrapMode.Once) {
				playing = false;
				on_stop_play?.Invoke(this);
			} else {
				frame = 1;
			}
		}
	}
}
