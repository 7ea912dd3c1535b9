/*
 * Holds a battle's waves and its damage and health tables, each indexed by the defender manager's
 * modifier.
 */
using UnityEngine;

public class Battle : GameClass {

	public Wave[] waves;
	public double[] waveDamage;
	public double[] waveHealth;

	public Wave GetWave (int waveNo) {
		return waves [waveNo];
	}

	public int GetBattleLength () {
		return waves.Length;
	}

	public double GetWaveDamage() {
		// This needs an entry for each value that GetModifier returns.
		return waveDamage[GetDefenderManager().GetModifier()];
	}

	public double GetWaveArmour() {
		return waveHealth[GetDefenderManager().GetModifier()];
	}

}
