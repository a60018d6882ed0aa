// Stand-in for Unity's AsyncOperation and ResourceRequest: work that finishes over the next frame(s); a coroutine yielding it waits for isDone.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;
		internal int m_StartFrame;
		// Called at the end of each later frame until it returns true; by default the work is done one frame after the start.
		internal Func<AsyncOperation, bool> m_Step;

		internal AsyncOperation()
		{
			m_StartFrame = EngineHost.FrameCount;
			EngineHost.AddOperation(this);
		}

		public bool isDone { get { return m_IsDone; } }

		public float progress { get { return m_IsDone ? 1f : m_Progress; } }

		public bool allowSceneActivation { get; set; } = true;

		internal bool Step()
		{
			if (m_IsDone) return true;
			if (m_Step != null ? m_Step(this) : true) { m_IsDone = true; m_Progress = 1f; }
			return m_IsDone;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		internal ResourceRequest() { }

		public Object asset { get { return m_Asset; } }
	}
}
