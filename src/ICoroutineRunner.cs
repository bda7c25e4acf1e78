using System.Collections;
using UnityEngine;

namespace Fenratro
{
    /// <summary>
    /// Runs coroutines for classes that are not MonoBehaviours.
    /// </summary>
    public interface ICoroutineRunner
    {
        Coroutine StartCoroutine(IEnumerator enumerator);
    }
}
