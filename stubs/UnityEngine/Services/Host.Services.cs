// Stand-in host entry (engine services part): delivers input, device state, remote settings and pause to the Unity stand-ins.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIns
{
    public static partial class Host
    {
        // A touch for the current frame (read by Update through Input.GetTouch; gone after the frame).
        public static void Touch(Vector2 position, TouchPhase phase = TouchPhase.Began, int fingerId = 0)
        {
            Input.AddTouch(new UnityEngine.Touch { position = position, phase = phase, fingerId = fingerId });
        }

        public static void SetReachability(NetworkReachability reachability)
        {
            Application.internetReachability = reachability;
        }

        public static void SetIdentifier(string identifier)
        {
            Application.identifier = identifier;
        }

        // Sets one remote value (null removes it), then raises RemoteSettings.Updated.
        public static void SetRemoteSetting(string key, string value)
        {
            RemoteSettings.Apply(new[] { new KeyValuePair<string, string>(key, value) });
        }

        // Sends OnApplicationPause(paused) to every live MonoBehaviour that has it.
        public static void ApplicationPause(bool paused)
        {
            SendMessageToAll("OnApplicationPause", paused);
        }

        // The names of the scenes SceneManager has loaded, in load order.
        public static IReadOnlyList<string> LoadedScenes
        {
            get { return SceneManager.LoadedScenes; }
        }
    }
}
