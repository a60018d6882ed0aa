using Xunit;
using UnityEngine;
public class GarageDbgTmp
{
	[Fact]
	public void Dbg()
	{
		using (var h = new GameHarness("CompositionTopScene"))
		{
			h.Frames(200);
			var v = h.Find<CompositionBaseSelectView>();
			System.Console.WriteLine("DBG find=" + (GameObject.Find("CompositionTop/CompositionBaseSelect/MainCategory/all") != null));
			try { v.initSelectedTab(); } catch (System.Exception e) { System.Console.WriteLine("DBG " + e); }
			foreach (var l in h.Logs) System.Console.WriteLine("DBG log " + l.Replace("\n"," | "));
		}
	}
}
