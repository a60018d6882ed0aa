// Stand-in for the Live2D Cubism 2 SDK's live2d.Live2DModelUnity: holds the model data, its
// textures, matrix and parameter values; update() and draw() render nothing.
using System.Collections.Generic;
using UnityEngine;

namespace live2d
{
	public class Live2DModelUnity
	{
		private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		private readonly Dictionary<int, Texture2D> textures = new Dictionary<int, Texture2D>();

		private Live2DModelUnity(byte[] data)
		{
			ModelData = data;
		}

		internal byte[] ModelData { get; private set; }

		internal Matrix4x4 Matrix { get; private set; }

		public static Live2DModelUnity loadModel(byte[] data)
		{
			return new Live2DModelUnity(data);
		}

		public void setTexture(int index, Texture2D texture)
		{
			textures[index] = texture;
		}

		// The canvas size is stored in the moc data, which this stand-in does not read: 0.
		public float getCanvasWidth()
		{
			return 0f;
		}

		public void setMatrix(Matrix4x4 matrix)
		{
			Matrix = matrix;
		}

		public void setParamFloat(string paramId, float value)
		{
			parameters[paramId] = value;
		}

		// Adds value * weight to the parameter, as the SDK does.
		public void addToParamFloat(string paramId, float value, float weight)
		{
			parameters[paramId] = getParamFloat(paramId) + value * weight;
		}

		internal float getParamFloat(string paramId)
		{
			float value;
			return parameters.TryGetValue(paramId, out value) ? value : 0f;
		}

		// Nothing to compute or draw without a renderer.
		public void update()
		{
		}

		public void draw()
		{
		}
	}
}
