/// <summary>
/// Empty Unity component that adds no fields or behaviour of its own.
/// </summary>
public class HeroAnimationHandler : UnityEngine.MonoBehaviour {
}
