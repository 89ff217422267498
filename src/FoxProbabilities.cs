/*
 * Keeps one weight per fox attack for Fox.CalculateBehavior's roulette draw. Each weight is a base
 * value plus one term per barrier HP and one per unit of distance, as set by SetProbabilities.
 * Example: base 0.1, 0.01 per HP at 5 HP, and 0.02 per unit at distance 10 give 0.35. The weights
 * are not normalized, and the draw expects them to reach at least the random value.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoxProbabilities
{
	FoxProbabilityTable table;
	public Dictionary<FoxEnum, double> probabilities = new Dictionary<FoxEnum, double>();

	public FoxProbabilities(FoxProbabilityTable _table)
	{
		table = _table;
		probabilities.Add (FoxEnum.BackStep, table.BackStep);
		probabilities.Add (FoxEnum.SmallFire, table.SmallFire);
		probabilities.Add (FoxEnum.BigFire, table.BigFire);
		probabilities.Add (FoxEnum.BlazingColumn, table.BlazingColumn);
		probabilities.Add (FoxEnum.TailAttack, table.TailAttack);
		probabilities.Add (FoxEnum.Rush, table.Rush);
	}

	public void SetProbabilities(int barrierHp, float dist)
	{
		probabilities [FoxEnum.BackStep] = table.BackStep + table.BackStepPerBarrierHp * barrierHp + table.BackStepPerDist * dist;
		probabilities [FoxEnum.SmallFire] = table.SmallFire + table.SmallFirePerBarrierHp * barrierHp + table.SmallFirePerDist * dist;
		probabilities [FoxEnum.BigFire] = table.BigFire + table.BigFirePerBarrierHp * barrierHp + table.BigFirePerDist * dist;
		probabilities [FoxEnum.BlazingColumn] = table.BlazingColumn + table.BlazingColumnPerBarrierHp * barrierHp + table.BlazingColumnPerDist * dist;
		probabilities [FoxEnum.TailAttack] = table.TailAttack + table.TailAttackPerBarrierHp * barrierHp + table.TailAttackPerDist * dist;
		probabilities [FoxEnum.Rush] = table.Rush + table.RushPerBarrierHp * barrierHp + table.RushPerDist * dist;
	}
}
