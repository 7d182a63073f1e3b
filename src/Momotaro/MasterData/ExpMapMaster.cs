/*
 * Reads the ExpMap sheet into expMap, one experience value per level; a repeated level makes
 * Dictionary.Add throw ArgumentException.
 */
using jp.co.Fentatro.CQCommon.Common;
using jp.co.Fentatro.CQCommon.MasterData;
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.Fentatro.Momotaro.MasterData
{
	public class ExpMapMaster : BaseExpMapMaster {
		public override void Init() {
			Entity_ExpMap master = Resources.Load("MasterData/ExpMap") as Entity_ExpMap;

			expMap = new Dictionary<int, int>();
			foreach (Entity_ExpMap.Param param in master.sheets[0].list) {
				expMap.Add(param.Level, param.Exp);
			}
		}
	}
}
