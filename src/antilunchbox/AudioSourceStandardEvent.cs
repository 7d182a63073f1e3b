/*
 * Names Unity event moments as enum values: start, visibility changes, 3D and 2D collisions and
 * triggers, mouse input, enable and disable, and particle hits.
 */
using UnityEngine;


namespace antilunchbox
{
    /// <summary>
    /// AudioSourceStandardEvent
    /// Unity標準イベントのENUM
    /// </summary>
    public enum AudioSourceStandardEvent
    {
        OnStart,
        OnVisible,
        OnInvisible,
        OnCollisionEnter,
        OnCollisionExit,
        OnTriggerEnter,
        OnTriggerExit,
        OnMouseEnter,
        OnMouseClick,
        OnEnable,
        OnDisable,
        /// <summary>
        /// The 2D physics entries repeat the four 3D collision and trigger entries.
        /// </summary>
        OnCollisionEnter2D,
        OnCollisionExit2D,
        OnTriggerEnter2D,
        OnTriggerExit2D,
        OnParticleCollision
    }
}
