// Stand-in for the device's vibrator: a vibration prints a line.
using UnityEngine;

namespace NativeToolboxLib
{
    public class Vibrator
    {
        public void Init()
        {
        }

        public void Vibrate(long milliseconds)
        {
            Debug.Log("Vibrate " + milliseconds + " ms");
        }
    }
}
