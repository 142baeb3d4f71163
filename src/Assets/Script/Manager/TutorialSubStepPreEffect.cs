/*
 * Records the effects to apply before a tutorial sub-step runs, with their arguments and an
 * activated flag. Activate applies every recorded effect and marks it active, and Deactivate
 * undoes and clears each one. The Valid, Activated and Values lookups read only the first entry of
 * a given type, while Activate and Deactivate act on every entry.
 */
using UnityEngine;
using System.Collections.Generic;



public class TutorialSubStepPreEffect
{
	public enum Type
	{
		DisableSkillCursor
	};


	class PreEffect
	{
		public Type			type;
		public object[]		values;
		public bool			activated;
	};


	List< PreEffect > preEffectList = new List<PreEffect>();


	/// <summary>
	/// Entries are appended without a duplicate check and start inactive.
	/// </summary>
	public void AddPreEffect( Type type, params object[] values )
	{
		PreEffect preEffect = new PreEffect();

		preEffect.type = type;

		preEffect.values = values;

		preEffect.activated = false;

		preEffectList.Add( preEffect );
	}


	public bool Valid( Type type )
	{
		for( int i = 0, count = preEffectList.Count; i < count; ++i )
		{
			if( preEffectList[ i ].type == type )
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Returns false both when the type was never added and when it was added but is not active.
	/// </summary>
	public bool Activated( Type type )
	{
		for( int i = 0, count = preEffectList.Count; i < count; ++i )
		{
			if( preEffectList[ i ].type == type )
			{
				return preEffectList[ i ].activated;
			}
		}

		return false;
	}


	/// <summary>
	/// Returns null when the type is absent, so callers must check before indexing.
	/// </summary>
	public object[] Values( Type type )
	{
		for( int i = 0, count = preEffectList.Count; i < count; ++i )
		{
			if( preEffectList[ i ].type == type )
			{
				return preEffectList[ i ].values;
			}
		}

		return null;
	}


	public void Activate()
	{
		for( int i = 0, count = preEffectList.Count; i < count; ++i )
		{
			PreEffect preEffect = preEffectList[ i ];

			preEffect.activated = true;

			switch( preEffect.type )
			{
				case Type.DisableSkillCursor:
				{
					// values[0] must be a boxed int hero identifier; unboxing any other type
					// throws InvalidCastException.
					TZSceneHelper.Scene().HeroManager_Get().Hero( ( HeroScriptData.Identifier )( int )preEffect.values[ 0 ] ).skill.DisableSkillCursor();
				}
				break;
			}
		}
	}


	public void Deactivate()
	{
		for( int i = 0, count = preEffectList.Count; i < count; ++i )
		{
			PreEffect preEffect = preEffectList[ i ];

			preEffect.activated = false;

			switch( preEffect.type )
			{
				case Type.DisableSkillCursor:
				{
					// Mirrors Activate by turning the same hero's skill cursor back on, so both
					// calls need the same argument.
					TZSceneHelper.Scene().HeroManager_Get().Hero( ( HeroScriptData.Identifier )( int )preEffect.values[ 0 ] ).skill.EnableSkillCursor();
				}
				break;
			}
		}
	}
}
