/*
 * Spawns visual effect prefabs for effect events. OnEvent loads the prefab and raises
 * EffectPostProcess. It then creates one effect on the source, one on each target, or, for
 * emitters, one that travels between the source and each target. CreateEffect poses the shared
 * prefab at an anchor, clones it, optionally parents the clone, and schedules its destruction
 * after the clamped duration. Nested components stop particle emission and fade lights shortly
 * before that, hold a fixed world rotation, or move an emitter effect between two transforms.
 */
using Artemis;
using DG.Tweening;
using Fenratro.Data;
using Fenratro.Resource;
using Fenratro.Utility;
using System;
using UnityEngine;

namespace Fenratro.Events
{
    /// <summary>
    /// 特效事件處理器
    /// </summary>
    public class EffectEventHandler : GlobalEventHandler<EffectEventArgs>
    {
        /// <summary>
        /// Lifetime cap: CreateEffect clamps Duration to 0 to 30 seconds, so 45 becomes 30 and -1
        /// becomes 0.
        /// </summary>
        private const float MaxDuration = 30.0f;

        private IResourceProvider resource;

        /// <summary>
        /// 特效後處理
        /// </summary>
        public event Action<EffectEventArgs> EffectPostProcess;

        /// <summary>
        /// 構造一個特效事件處理器
        /// </summary>
        /// <param name="router">事件傳發器</param>
        /// <param name="resource">資源提供器</param>
        public EffectEventHandler(
            EventRouter router, IResourceProvider resource, 
            ICoroutineRunner runner) : base(router)
        {
            this.resource = resource;
        }

        /// <summary>
        /// 處理特效事件
        /// </summary>
        /// <param name="e">特效事件</param>
        public override void OnEvent(EffectEventArgs e)
        {
            string path = string.Format(
                GameConfig.EffectPrefabPathFormat, e.PrefabPath);
            GameObject prefab = resource.Load<GameObject>(path);
            // A missing prefab returns before post-process listeners run, so they are never told
            // about that event.
            if (prefab == null)
            {
                Logger.Log($"[{nameof(EffectEventHandler)}] 找不到特效檔，路徑 = {e.PrefabPath}", Logger.LogLevel.ERROR);
                return;
            }
            
            EffectPostProcess?.Invoke(e);

            // 特效產生在目標身上
            if (e.IsOnTarget)
            {
                // A null target list ends handling after post-process has run; an empty list
                // spawns nothing.
                if (e.Target is null)
                    return;

                for (int index = 0; index < e.Target.Count; index++)
                {
                    // 發射器
                    if (e.IsEmitter)
                    {
                        // 忽略父物件，解決特效生成時被縮小的情況
                        e.IgnoreParent = true;

                        // IgnoreParent is written into the event object itself, so it is still set
                        // on e after OnEvent returns.
                        Transform from = null;
                        Transform to = null;
                        // Reverse emission runs from the target's attach point back to the
                        // source's parent attach point; otherwise it runs from the source to the
                        // target.
                        if (e.IsEmitReverse)
                        {
                            from = GetTransform(e.Target[index], e.AttachPointPath, e.TargetAttachPoint);
                            to = GetTransform(e.Source, e.ParentPath, e.ParentAttachPoint);
                        }
                        else
                        {
                            from = GetTransform(e.Source, e.ParentPath, e.ParentAttachPoint);
                            to = GetTransform(e.Target[index], e.AttachPointPath, e.TargetAttachPoint);
                        }

                        // CreateEffect resolves the anchor again from the start transform's
                        // object, using ParentPath and ParentAttachPoint. The unparented clone
                        // then gets MoveTo, which carries it over the unclamped Duration.
                        GameObject go = CreateEffect(from.gameObject, prefab, e);
                        var move = go.AddComponent<MoveTo>();
                        move.from = from;
                        move.to = to;
                        move.duration = e.Duration;
                        move.isEmitForward = e.IsEmitForward;
                    }
                    else
                    {
                        // Each target gets its own effect, anchored through ParentPath and
                        // ParentAttachPoint, because CreateEffect always uses those two values.
                        CreateEffect(e.Target[index], prefab, e);
                    }
                }
            }
            else
            {
                // 非目標就生成在自己身上
                CreateEffect(e.Source, prefab, e);
            }
        }

        /// <summary>
        /// 取得座標
        /// </summary>
        /// <param name="go">角色物件</param>
        /// <param name="path">名稱</param>
        private Transform GetTransform(GameObject go, string path, Animation.AnimalAttachPoint point)
        {
            Transform transform = null;
            // GetComponentInChildren also checks the object itself. A found AnimalEffectPoint
            // decides the transform and the path is ignored; with no effect point, an unmatched
            // path falls back to the root transform.
            var effectPoint = go.GetComponentInChildren<Animation.AnimalEffectPoint>();
            transform = go.transform;
            if (effectPoint != null)
            {
                transform = effectPoint.GetAttachPointTransform(point);
            }
            else
            {
                transform = transform.Find(path) ?? transform;
            }
            return transform;
        }
                   
        /// <summary>
        /// 產生特效
        /// </summary>
        /// <param name="parent">父物件</param>
        /// <param name="prefab">特效物件</param>
        /// <param name="e">特效事件</param>
        private GameObject CreateEffect(GameObject parent, GameObject prefab, EffectEventArgs e)
        {
            // 持續時間
            float duration = Mathf.Clamp(e.Duration, 0.0f, MaxDuration);
            Transform tg = GetTransform(parent, e.ParentPath, e.ParentAttachPoint);
            // 位置 & 旋轉
            Quaternion rotation = Quaternion.Euler(e.Rotation);

            // The shared prefab asset itself is posed before cloning, so the clone inherits this
            // pose. The rotated offset is multiplied by the anchor's x scale; for example,
            // an anchor at (2,0,0) with scale 0.5 and no offset stays at (2,0,0).
            prefab.transform.position = tg.position + tg.rotation * e.Position * tg.localScale.x;
            // The world rotation is the anchor's rotation followed by the event's Euler rotation;
            // the scale below is applied as given and does not use the anchor's scale.
            prefab.transform.rotation = tg.rotation * rotation;
            prefab.transform.localScale = e.Scale;
            GameObject go = Utility.Extensions.Instantiate(prefab);
            if (!e.IgnoreParent)
            {
                // SetParent keeps the world pose by default, so the clone stays where it was
                // placed and afterwards follows the anchor.
                go.transform.SetParent(tg);
                if (e.IgnoreParentRotation)
                {
                    // The rotation is captured at spawn and reapplied in every LateUpdate, so
                    // later rotation of the anchor does not turn the clone.
                    go.AddComponent<IgnoreParentRotation>().rotation = rotation * tg.rotation;
                }
            }

            var particle = go.GetComponentInChildren<ParticleSystem>();
            var pointLight = go.GetComponentInChildren<Light>();
            // Only the first particle system found gets CloseParticle, which then stops every
            // particle system beneath it. A light fades only when a particle system is also
            // present.
            if (particle)
            {
                // Example: with Duration 2, emission stops and lights start a 0.2 s fade at 1.8 s,
                // and the clone is destroyed at 2 s.
                particle.gameObject.AddComponent<CloseParticle>().duration = duration - 0.2f; ;
                if(pointLight)
                    particle.gameObject.AddComponent<ClosePointLight>().duration = duration - 0.2f;
            }

            // The clone is destroyed after the clamped duration; a duration of 0 removes it later
            // in the current frame.
            UnityEngine.Object.Destroy(go, duration);
            return go;
        }


        /// <summary>
        /// Forces a fixed world rotation after each frame's updates, overriding the rotation
        /// inherited from the parent.
        /// </summary>
        public class IgnoreParentRotation : MonoBehaviour
        {
            public Quaternion rotation;

            private void LateUpdate()
            {
                transform.rotation = rotation;
            }
        }


        /// <summary>
        /// Moves its object between two live transforms. Both positions are read again every frame,
        /// so moving actors are followed. Lerp clamps t to 1, so the object lands on the target on
        /// the last frame; for example, with duration 2, t is 0.5 at time 1.
        /// </summary>
        public class MoveTo : MonoBehaviour
        {
            public Transform from;
            public Transform to;
            public bool isEmitForward;
            public float duration;

            private float time;

            public void Update()
            {
                float t = time / duration;
                // Facing is computed before the move, from the previous position toward the
                // target.
                if (isEmitForward)
                {
                    // Forward points toward the target, from the current position toward the
                    // target.
                    transform.forward = (to.position - transform.position).normalized;
                }

                transform.position = Vector3.Lerp(from.position, to.position, t);
                time += Time.deltaTime;
                // Only this component is removed; the effect object lives until its own destroy
                // timer runs out.
                if (time > duration) Destroy(this);
            }
        }


        /// <summary>
        /// After duration seconds, stops emission on every particle system under its object while
        /// letting live particles finish.
        /// </summary>
        public class CloseParticle : MonoBehaviour
        {
            public float duration = 1.0f;

            private ParticleSystem[] particle;

            private void Awake()
            {
                particle = GetComponentsInChildren<ParticleSystem>();
                // With no particle systems under it, the component disables and removes itself.
                if (particle.Length == 0)
                {
                    enabled = false;
                    UnityEngine.Object.Destroy(this);
                }
            }

            System.Collections.IEnumerator Start()
            {
                yield return new WaitForSeconds(duration);
                for (int i = 0; i < particle.Length; i++)
                {
                    particle[i].Stop(true, ParticleSystemStopBehavior.StopEmitting);
                }
            }
        }


        /// <summary>
        /// After duration seconds, tweens the intensity of each light under its object to zero over
        /// 0.2 seconds using DOTween.
        /// </summary>
        public class ClosePointLight : MonoBehaviour
        {
            public float duration = 1.0f;

            private Light[] light;

            private void Awake()
            {
                light = GetComponentsInChildren<Light>();
                if (light.Length == 0)
                {
                    enabled = false;
                    UnityEngine.Object.Destroy(this);
                }
            }

            System.Collections.IEnumerator Start()
            {
                yield return new WaitForSeconds(duration);
                for (int i = 0; i < light.Length; i++)
                {
                    light[i].DOIntensity(0f, 0.2f);
                }
            }
        }
    }
}
