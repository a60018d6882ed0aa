/*
 * Converts one API soul tree into SoulData objects: one low-rank soul and lists of high- and
 * top-rank souls, each a new instance whose flags can be changed independently.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoulTreeData 
{
	public SoulData lowRankSoul { get; private set; }
	public List<SoulData> highRankSoulList { get; private set; }
	public List<SoulData> topRankSoulList { get; private set; }


	private SoulTreeData(){}

	public SoulTreeData(soulApi.SoulTree data)
	{
		lowRankSoul = new SoulData(data.lowRankSoul);

		highRankSoulList = data.highRankSoulList.ConvertAll<SoulData>(d => {
			return new SoulData(d);
		});

        topRankSoulList = data.topRankSoulList.ConvertAll<SoulData>(d => {
			return new SoulData(d);
		});
    }

}
