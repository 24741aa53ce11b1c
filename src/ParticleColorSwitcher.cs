/*
 * Applies colors chosen by the ColorSwicher base as the start color of this object's
 * ParticleSystem.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleColorSwitcher : ColorSwicher
{
	ParticleSystem my_particle_system_;
	/// <summary>
	/// Expects Start to have cached the ParticleSystem before the first call.
	/// </summary>
	protected override void SetColor( Color color ){
		my_particle_system_.startColor = color;
	}
	
	void Start () {
		my_particle_system_ = GetComponent<ParticleSystem>();
	}
}
