// Stand-in for Unity's engine: the argument types of physics and animation messages, as plain holders.
namespace UnityEngine
{
    public class Collider : Component { }
    public class Collider2D : Behaviour { }
    public class Joint2D : Behaviour { }
    public class Collision { }
    public class Collision2D { }
    public class ControllerColliderHit { }
    public class AnimationEvent { }
}
