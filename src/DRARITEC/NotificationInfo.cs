/*
 * Serializable condition string with description strings; NotificationManager reads only
 * Descriptions.
 */
using System;
using UnityEngine;

namespace DRARITEC
{
	[Serializable]
	public class NotificationInfo
	{
		public string Condition;
		public string[] Descriptions;
	}
}
