using UnityEngine;

namespace ScanForAliens_IO
{
    /// <summary>An orbit is placed in the galaxy as a UI object of its own.</summary>
    public partial class Orbit : MonoBehaviour
    {
    }

    /// <summary>The box's centre and random points inside it.</summary>
    public partial struct Box
    {
        public float x;
        public float y;

        public float GetRandomPosX() => Random.Range(x - width * 0.5f, x + width * 0.5f);

        public float GetRandomPosY() => Random.Range(y - height * 0.5f, y + height * 0.5f);

        public Vector2 GetRandomPosition() => new Vector2(GetRandomPosX(), GetRandomPosY());
    }
}
