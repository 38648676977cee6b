/*
 * Holds the settings for one animation clip: a key, wrap and blend modes, weight, layer, speed and
 * an optional bone transform. The two constructors are the only way to set these values, and they
 * stay read-only afterwards.
 */
using UnityEngine;

public class AnimClipConfig {
		
		/// <summary>
		/// Weight defaults to 1, layer to 0 and speed to -1. Bone stays null.
		/// </summary>
		public AnimClipConfig(string _key, WrapMode _wrapMode, AnimationBlendMode _blendMode, float _weight = 1f, int _layer = 0, float _speed = -1.0f) {
				key = _key;
				wrapMode = _wrapMode;
				blendMode = _blendMode;
				weight = _weight;
				layer = _layer;
				speed = _speed;
		}
		
		/// <summary>
		/// This overload never assigns weight, so it stays 0. It sets speed to -1, the same as the
		/// first constructor's default.
		/// </summary>
		public AnimClipConfig(string _key, WrapMode _wrapMode, AnimationBlendMode _blendMode, int _layer, Transform _bone) {
				key = _key;
				wrapMode = _wrapMode;
				blendMode = _blendMode;
				layer = _layer;
				bone = _bone;
				speed = -1.0f;
		}
		
		public string key { get; private set; }
		public WrapMode wrapMode { get; private set; }
		public AnimationBlendMode blendMode { get; private set; }
		public float weight { get; private set; }
		public int layer { get; private set; }
		public float speed { get; private set; }
		public Transform bone { get; private set; }
}
