/*
 * Draws a jagged beam of sprite segments from a source tile to a target tile, grows it over time,
 * then retracts it from the far end while spawning hit particles and sounds. CacheLightningEffect
 * calls RunEffect in cache-only mode on twenty pooled beams so each builds its segment list ahead
 * of time, then deactivates them. RunEffect places the beam, grows its parts list to fit the
 * distance and, unless caching, starts RunEffectC. RunEffectC scales the segments and bends them
 * each frame with moving noise points. It then joins neighbouring segments into a rotated chain.
 * Noise holds one moving bend point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BlockBlastTwo
{
    public class ColorDestroyEffect : MonoBehaviour
    {
        /// <summary>
        /// Spanning tile (0,0) to tile (8,8) sizes each cached parts list for that distance, and
        /// later beams reuse the list because RunEffect only ever adds parts to it.
        /// </summary>
        public static void CacheLightningEffect() 
        {
            List<GameObject> cachedPartsList = new List<GameObject>();

            for (int i = 0; i < 20; i++)
            {
                GameObject cachedParts = ReferanceHandler.Get(ReferanceHandler.instance.Lightning);
                cachedParts.SetActive(true);
                ColorDestroyEffect effect = cachedParts.GetComponent<ColorDestroyEffect>();
                effect.RunEffect(Board.GetTile(0, 0, false), Board.GetTile(8, 8, false), 1, 1, 0, 1f, true);                
                cachedPartsList.Add(cachedParts);
            }

            for (int i = 0; i < cachedPartsList.Count; i++)
            {
                cachedPartsList[i].SetActive(false);
            }
        }

        public void RunEffect(Tile sourceTile, Tile targetTile, float duration, float largestDistance, float delay, float maxDelay, bool onlyCache)
        {
            transform.localPosition = sourceTile.transform.position;
            transform.localEulerAngles = Vector3.zero;

            float dist = Vector3.Distance(sourceTile.transform.position, targetTile.transform.position);
            // One more part than partsAmount per unit of distance, e.g. partsAmount 10 and dist
            // 3.4 give 34 + 1 = 35; a list grown by a longer beam keeps its extra parts.
            int currentMaxParts = (int)(partsAmount * dist) + 1;

            while (parts.Count < currentMaxParts)
            {
                GameObject newPart = Instantiate(partPrefab);
                newPart.transform.SetParent(transform);
                parts.Add(newPart.GetComponent<SpriteRenderer>());
            }

            // Every part, including any beyond currentMaxParts, starts hidden; the coroutine only
            // touches the first currentMaxParts.
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].gameObject.SetActive(false);
            }

            if(!onlyCache)
                StartCoroutine(RunEffectC(sourceTile, targetTile, duration, largestDistance, delay, maxDelay, currentMaxParts));
        }

        IEnumerator RunEffectC(Tile sourceTile, Tile targetTile, float requestedDuration, float largestDistance, float delay, float maxDelay, int currentMaxParts)
        {
            bool hitParticleShow = false;
            GameObject IdleParticle = null;

            Vector3 startPosition = sourceTile.transform.position;
            Vector3 endPosition = targetTile.transform.position;
            float localDistance = Vector3.Distance(startPosition, endPosition);

            float duration = localDistance * speed;
            // Subtracting delay and adding maxDelay makes every beam end at largestDistance *
            // speed + maxDelay after launch whatever its own delay, e.g. 5 * 0.2 - 0.1 + 0.3 = 1.2
            // seconds after a 0.1 delay.
            float largestDuration = largestDistance * speed - delay + maxDelay;

            float hideTime = largestDistance * speed * (1f - hidePrecent) - delay + maxDelay;
            // Fraction of the run after which retraction starts; with the numbers above hideTime
            // is 5 * 0.2 * 0.8 - 0.1 + 0.3 = 1.0, so 1.0 / 1.2 ≈ 0.83.
            float myHidePrecent = hideTime / largestDuration;

            float growPrecent = duration * fillRate;

            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }

            // After the wait, the beam gives up if the target has lost its main object or its
            // pending hit no longer comes from this source tile.
            if (targetTile.GetMainObject() == null) {
                gameObject.SetActive(false);
                yield break;              
            }            
            else
            {
                if (targetTile.pendingHitData.parent.hitData == null || targetTile.pendingHitData.parent.hitData.tile != sourceTile)
                {
                    gameObject.SetActive(false);
                    yield break;                    
                }
            }            

            AudioSource soundEffect = Audio.instance.playSound("BlockBlast2-Beam", 0.25f);

            float startTime = Time.time;
            float normalize = 0;
            float noiseSpeed = duration * noiseSpeeds;
            float noiseStrength = noiseStreangth;

            List<Noise> noises = new List<Noise>();

            // Noise points sit evenly along local y from 0 to the beam length, with lateral force
            // of alternating sign; each drifts upward and wraps back to 0 past the end.
            for (int i = 0; i < noiseParts; i++)
            {
                Noise noise = new Noise();
                noise.position = new Vector3(0, ((float)i / noiseParts) * localDistance, 0);
                noise.forceX = UnityEngine.Random.Range(0f, noiseStrength) * ((i % 2 == 1) ? -1 : 1);
                noise.speed = noiseSpeed;
                noises.Add(noise);
            }

            // Scales the parts so that currentMaxParts of them, at parts[0]'s rendered height,
            // span localDistance.
            float partSize = parts[0].bounds.size.y;
            for (int i = 0; i < currentMaxParts; i++)
            {
                parts[i].transform.localScale *= localDistance / currentMaxParts / partSize;
            }

            float refScaleX = parts[0].transform.localScale.x;           

            while (normalize < 1)
            {
                normalize = (Time.time - startTime) / largestDuration;
                normalize = normalize > 1 ? 1 : normalize;

                int noiseCount = noises.Count;
                for (int i = 0; i < noiseCount; i++)
                {
                    // Noise is a class, so moving this reference updates the point stored in the
                    // list.
                    Noise noise = noises[i];
                    noise.position += Vector3.up * noise.speed * Time.deltaTime;
                    if (noise.position.y > localDistance)
                    {
                        noise.position = Vector3.zero;
                    }
                }

                for (int i = 0; i < currentMaxParts; i++)
                {
                    bool active = false;
                    Vector3 localPosition = Vector3.zero;
                    Transform partTransform = parts[i].transform;
                   
                    // Part i lights once normalize / M reaches i / currentMaxParts, e.g. duration
                    // 0.6, largestDuration 1.2, fillRate 0.8 give M = 0.24, so the middle part
                    // lights at normalize 0.12; the last part never shows and only serves as the
                    // end point of the segment before it.
                    float M = (duration / largestDuration) * growPrecent;
                    active = ((normalize / M) >= ((float)i / currentMaxParts) && !(i == currentMaxParts - 1));

                    localPosition.y = localDistance * ((float)i / currentMaxParts);

                    // The idle particle appears once at the target when growth is about 90% done.
                    if (normalize / M > 0.9f && IdleParticle == null)
                    {
                        IdleParticle = ReferanceHandler.Get(ReferanceHandler.instance.LightningItemHitIdleParticle);                      
                        IdleParticle.SetActive(true);
                        IdleParticle.transform.position = endPosition;
                    }                                        

                    for (int noiseI = 0; noiseI < noiseCount; noiseI++)
                    {
                        Noise noise = noises[noiseI];

                        // A point within |forceX| of the noise point, measured as vertical gap
                        // minus current sideways offset, is pushed by the shortfall in the force's
                        // direction, e.g. forceX 0.1, gap 0.04, x 0 gives F = 0.06.
                        float pointPositionX = localPosition.x < 0f ? localPosition.x * -1 : localPosition.x;
                        float pointPositionY = localPosition.y < noise.position.y ? noise.position.y - localPosition.y : localPosition.y - noise.position.y;

                        if ((noise.forceX > 0f) ? pointPositionY - pointPositionX < noise.forceX : pointPositionY - pointPositionX < noise.forceX * -1)
                        {
                            float F = 0f;
                            if (noise.forceX > 0)
                            {
                                F = noise.forceX - (pointPositionY - pointPositionX);
                            }
                            else
                            {
                                F = noise.forceX + (pointPositionY - pointPositionX);
                            }

                            // The push fades linearly and is gone from normalize 1 - 1.5 *
                            // hidePrecent onward (0.7 with the default 0.2).
                            float precent = normalize / (1f - hidePrecent * 1.5f);
                            precent = normalize < 0f ? 0f : precent;
                            precent = precent > 1 ? 1 : precent;

                            F *= (1f - precent);

                            localPosition.x += F;
                        }
                    }

                    // Retraction: the first pass fires the hit particle and sound and drops the
                    // idle particle. Part i then hides once the hide progress reaches 1 - i / n,
                    // so the far end goes first, e.g. n = 10, i = 9 hides at 10%. The beam sound
                    // stops with the first hidden part.
                    if (normalize > myHidePrecent)
                    {                        
                        if (!hitParticleShow)
                        {
                            hitParticleShow = true;
                            GameObject hitObject = ReferanceHandler.Get(ReferanceHandler.instance.LightningItemHitParticle);                            
                            hitObject.SetActive(true);
                            hitObject.transform.position = endPosition;
                            if (IdleParticle != null)
                                IdleParticle.SetActive(false);
                            Audio.instance.playSound("BlockBlast2-2ColorDestroy", 0.15f);
                        }

                        float normalizedHideTime = (normalize - myHidePrecent) / (1 - myHidePrecent);
                        normalizedHideTime = normalizedHideTime > 1 ? 1 : normalizedHideTime;
                        float max = 1f - (float)i / currentMaxParts;

                        if (max <= normalizedHideTime)
                        {
                            active = false;
                            if (soundEffect != null)
                            {
                                soundEffect.Stop();
                                soundEffect = null;
                            }                               
                        }                            
                    }

                    partTransform.gameObject.SetActive(active);
                    partTransform.localPosition = localPosition;
                }

                // Bounds are world-aligned, so the beam's own rotation is cleared while segment
                // heights are measured and restored after the loop.
                transform.localEulerAngles = Vector3.zero;
                // Each part becomes the segment from its bend point to the next part's: moved to
                // the midpoint, scaled so its height matches the gap, and turned along it plus
                // offSet.
                for (int i = 0; i < currentMaxParts - 1; i++)
                {
                    Transform offsetChild = parts[i].transform;

                    Vector3 firstPoint = offsetChild.localPosition;
                    Vector3 secondPoint = parts[i + 1].transform.localPosition;

                    Vector3 midPoint = firstPoint + (secondPoint - firstPoint) * 0.5f;
                    offsetChild.localPosition = midPoint;

                    offsetChild.localScale *= Vector3.Distance(firstPoint, secondPoint) / parts[i].bounds.size.y;
                    offsetChild.localEulerAngles = offSet + new Vector3(0, 0, AngleBetweenVector2(firstPoint, secondPoint));

                    if (transform.localScale.x > refScaleX)
                    {
                        Vector3 sc = offsetChild.localScale;
                        sc.x = refScaleX;
                        offsetChild.localScale = sc;
                    }
                }

                // With the default offsetParentAngel of 270, local +y points from the start toward
                // the end tile.
                float angel = ColorDestroyEffect.AngleBetweenVector2(startPosition, endPosition);
                transform.localEulerAngles = new Vector3(0, 0, angel + offsetParentAngel);

                yield return null;
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Signed angle in degrees from +x to vec2 - vec1, negative when vec2 lies below vec1, e.g.
        /// (0,0) to (0,-1) gives -90.
        /// </summary>
        public static float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
        {
            Vector2 diference = vec2 - vec1;
            float sign = (vec2.y < vec1.y) ? -1.0f : 1.0f;
            return Vector2.Angle(Vector2.right, diference) * sign;
        }

        /// <summary>
        /// Static tuning shared by every beam: seconds per unit of distance, and the closing
        /// fraction used for retraction timing.
        /// </summary>
        public static float speed = 0.2f;
        public static float hidePrecent = 0.2f;

        public Vector3 source;
        public Vector3 target;

        public GameObject partPrefab;
        public Vector3 offSet;

        public int partsAmount = 10;
        /// <summary>
        /// Only ever grows, so segments are reused across runs.
        /// </summary>
        List<SpriteRenderer> parts = new List<SpriteRenderer>();

        public float offsetParentAngel = 270;
        public float fillRate = 0.8f;

        float noiseStreangth = 0.15f;
        public float noiseSpeeds = 3f;
        int noiseParts = 50;

    }

    public class Noise
    {
        public Vector3 position;
        public float forceX;
        public float speed;
    }
}
