/*
 * Finds the loudest player the enemy can hear. Only players whose behavior is "Move" make sound. A
 * ray runs from each player's raised position to the enemy. Every stretch between hits divides the
 * volume by 1 + distance × DecayRateByDistance, and every obstacle multiplies it by
 * DecayRateByObstacle. The result is scaled by hearSoundMultiple and counts as heard at 1 or more.
 * The position is returned boxed as an object, or null when no player is heard.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class SoundCalculate {
	float hearSoundMultiple;

	public SoundCalculate(float _hearSoundMultiple)
	{
		hearSoundMultiple = _hearSoundMultiple;
	}

	//一番大きな音を立てているplayerがいたらそのplayerの位置を返す。いなければnullを返す
	public object GetNoisyPosition(MonoBehaviour attachedScript)
	{
			//Moveビヘイビアのときだけ音を出す
			var playerA = GameObject.FindGameObjectsWithTag ("Player/Player1");
			var playerB = GameObject.FindGameObjectsWithTag ("Player/Player2");
			var allPlayer = playerA.Concat (playerB);
			var soundPlayers = new List<SoundAndPosition>();
			foreach(var p in allPlayer)
			{
				if(p.GetComponent<BehaviorController>().CurrentBehav_str != "Move")
				{
					continue;
				}
				var sos = p.GetComponentInParent<Player>().scriptableObjects;
				Vector3 pos = p.transform.position + Vector3.up * p.GetComponent<PlayerCollider> ().HeightOffset;
				Vector3 playerToEnemy = attachedScript.transform.position - pos;
				//当たったコライダーが近い順
				var rays = Physics.RaycastAll (pos, playerToEnemy, playerToEnemy.magnitude).OrderBy (p2 => p2.distance).ToList ();
				//音量
				float sound = p.GetComponentInParent<Player> ().statusOut.Sound;
				// The first stretch is measured from the player's feet, not from the raised ray
				// origin.
				Vector3 before = p.transform.position;

				//直線状のものを挟んでいるたびに音量減らす処理
				//直線状のもの1つ目はレイの始点なのでrays.Countに+1する
				for(int i = 0; i < rays.Count () + 1; i++)
				{
					bool isEnemy = i == rays.Count();
					Vector3 now;
					now = isEnemy ? attachedScript.transform.position : rays[i].point;
					float dist = (now - before).magnitude;
					// Example with sound 10, no obstacles, 9 units and a rate of 0.1: 10 / 1.9 is
					// about 5.26, and × 0.5 gives about 2.63, which is heard.
					sound /= 1 + dist * sos.stealthParameters.DecayRateByDistance;
					if(!isEnemy)
					{
						sound *= sos.stealthParameters.DecayRateByObstacle;
					}
					before = now;
				}
				//足音に対する倍率
				sound *= hearSoundMultiple;
				//聞こえているなら
				if(sound >= 1)
				{
					soundPlayers.Add (new SoundAndPosition (sound, p.transform.position));
				}
			}
			if(soundPlayers.Count () > 0)
			{
				return soundPlayers.OrderByDescending (p => p.sound).First ().position;
			}
			return null;
	}

	class SoundAndPosition
	{
		public float sound;
		public Vector3 position;

		public SoundAndPosition(float _sound, Vector3 _position)
		{
			sound = _sound;
			position = _position;
		}
	}

}
