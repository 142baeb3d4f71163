/*
 * Unity component holding one wave index in a public field.
 */
using UnityEngine;

public class SceneLoadingScriptData : MonoBehaviour
{
   public int beginWaveIndex;
}
