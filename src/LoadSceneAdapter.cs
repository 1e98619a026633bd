/*
 * Starts additive scene loads and unloads from the inspector or UnityEvents. LoadScene and
 * UnloadScene pack a scene name and DoozyUI element names into a LoadSceneDetail and raise it on a
 * LoadSceneEvent asset, which forwards it to the registered SceneLoading components. The
 * parameterless overloads use the serialized fields.
 */
using UnityEngine;
using System;
using CybeVo;

namespace CryptoKing
{
    /// <summary>
    /// On load, ElementToHide is hidden and ElementToShow shown once the scene is in. On unload,
    /// only ElementToShow is shown, before the scene is removed.
    /// </summary>
    [Serializable]
    public struct LoadSceneDetail
    {
        public string TargetScene;
        public string ElementCategory;
        public string ElementToShow;
        public string ElementToHide;

        public LoadSceneDetail(string TargetScene, string ElementCategory, string ElementToShow, string ElementToHide)
        {
            this.TargetScene = TargetScene;
            this.ElementCategory = ElementCategory;
            this.ElementToShow = ElementToShow;
            this.ElementToHide = ElementToHide;
        }
    }

    public class LoadSceneAdapter : MonoBehaviour
    {
        [Header("Required Fields")]
        [SerializeField] private LoadSceneEvent eventRelayer;

        [Header("Configuration Fields")]
        [SerializeField] private string targetScene = String.Empty;
        [SerializeField] private string targetElementCategory = String.Empty;
        [SerializeField] private string targetElementToShow = String.Empty;
        [SerializeField] private string targetElementToHide = String.Empty;

        public void LoadScene()
        {
            LoadScene(targetScene, targetElementCategory, targetElementToShow, targetElementToHide);
        }

        public void LoadScene(string scene, string elementCategory, string elementToShow, string elementToHide)
        {
            // A SceneLoading that is already running an operation ignores this call.
            eventRelayer.LoadSceneAdditive(new LoadSceneDetail(scene, elementCategory, elementToShow, elementToHide));
        }

        public void UnloadScene()
        {
            UnloadScene(targetScene, targetElementCategory, targetElementToShow, targetElementToHide);
        }

        public void UnloadScene(string scene, string elementCategory, string elementToShow, string elementToHide)
        {
            // Ignored in the same way by a busy SceneLoading; the unload path leaves ElementToHide
            // untouched.
            eventRelayer.UnloadSceneAdditive(new LoadSceneDetail(scene, elementCategory, elementToShow, elementToHide));
        }
    }
}
