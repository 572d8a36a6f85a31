using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// Counts its Text from one number to another. Real time is used, because the screens that
    /// count (success, coins) are shown while the game's time scale is zero.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class AnimatedTextCounter : MonoBehaviour
    {
        public float duration = 1f;

        private int from;
        private int to;
        private float startTime;
        private bool counting;

        public void Animate(int from, int to)
        {
            this.from = from;
            this.to = to;
            startTime = Time.realtimeSinceStartup;
            counting = true;
            Show(from);
        }

        private void Update()
        {
            if (counting)
            {
                float t = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / duration);
                Show(Mathf.RoundToInt(Mathf.Lerp(from, to, t)));
                counting = t < 1f;
            }
        }

        private void Show(int value)
        {
            GetComponent<Text>().text = value.ToString();
        }
    }
}
