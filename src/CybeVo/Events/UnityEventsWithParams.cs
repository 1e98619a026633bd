/*
 * Non-generic, Serializable subclasses of UnityEvent, so fields of these types can be serialized
 * and edited in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace CybeVo
{
    [Serializable]
    public class UnityEventWithFloatParams : UnityEvent<float>
    {
    }

    [Serializable]
    public class UnityEventWithStringParams : UnityEvent<string>
    {
    }

    [Serializable]
    public class UnityEventWithVector3Params : UnityEvent<Vector3>
    {
    }
}
