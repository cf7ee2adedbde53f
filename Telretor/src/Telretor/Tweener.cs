/*
 * Base that gives a node chained DOTween animations. A current sequence is created lazily on the
 * first GetSequence and kept in a list, so the extension methods append their tweens to it and
 * they play one after another. Calling Sequence drops that current sequence so the next append
 * starts a new one, while the list keeps every sequence for stopping, pausing, resuming and lookup
 * by id.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Telretor
{
    public class Tweener : Base
    {
        /// <summary>
        /// Last tween recorded through SetTween; the extension methods return it right after
        /// appending it.
        /// </summary>
        protected Tween tween;
        protected Sequence sequence;
        /// <summary>
        /// Every sequence created here that has not been destroyed; DestroySequence is the only
        /// place it shrinks.
        /// </summary>
        protected List<Sequence> sequences = new List<Sequence>();

        public Tweener()
        {

        }
        public virtual Tween SetTween(Tween tween)
        {
            this.tween = tween;
            return tween;
        }
        public virtual Tween GetTween()
        {
            return tween;
        }

        // create time event for animation 
        protected virtual void CreateSequence()
        {
            // Registers the new sequence in the list and makes it current in one step, so the list
            // and the current sequence stay in step.
            sequences.Add(sequence = DOTween.Sequence());
        }
        protected virtual void DestroySequence(Sequence sequence)
        {
            sequence.Kill();
            sequences.Remove(sequence);
        }
        protected virtual void PauseSequence(Sequence sequence)
        {
            sequence.Pause();
        }
        protected virtual void ResumeSequence(Sequence sequence)
        {
            sequence.Play();
        }

        public virtual Tween Spawn(params Tween[] tweeners)
        {
            return null;
        }
        public virtual Tween Sequence(params Tween[] tweens)
        {
            // when we want to kill the sequence so the animation start from the begining
            sequence = null;
            // Sequence returns null, so its result cannot be chained as a tween.
            return null;
        }

        public virtual Sequence GetSequence()
        {
            if (null == sequence) CreateSequence();
            return sequence;
        }
        public virtual void StopTweens(bool reset = false)
        {
            // loop backwared to the previously playd one first
            for (var index = sequences.Count - 1; index >= 0; index--)
            {
                // Without reset, sequences whose id is "button.animation" survive; reset destroys
                // them too and then kills any tweens DOTween has under this object.
                if (reset) DestroySequence(sequences[index]);
                else if (!"button.animation".Equals(sequences[index].id))
                {
                    DestroySequence(sequences[index]);
                }
            }
            if (reset) DOTween.Kill(this, false);
        }
        public virtual void PauseTweens()
        {
            // loop backwared to the previously playd one first
            for (var index = sequences.Count - 1; index >= 0; index--)
            {
                PauseSequence(sequences[index]);
            }
        }
        public virtual void ResumeTweens()
        {
            // loop backwared to the previously playd one first
            for (var index = sequences.Count - 1; index >= 0; index--)
            {
                ResumeSequence(sequences[index]);
            }
        }
        public virtual void StopTween(string name)
        {
            // loop backwared to the previously playd one first
            for (var index = sequences.Count - 1; index >= 0; index--)
            {
                if (name.Equals(sequences[index].id))
                {
                    DestroySequence(sequences[index]);
                }
            }
        }

        public virtual List<Sequence> GetTweens()
        {
            return sequences;
        }
        public virtual Tween GetTween(string name)
        {
            // loop backwared to the previously playd one first
            for (var index = sequences.Count - 1; index >= 0; index--)
            {
                // Only a sequence that is playing matches, so a paused or finished one with this
                // id gives null.
                if (name.Equals(sequences[index].id) && sequences[index].IsPlaying())
                {
                    return sequences[index];
                }
            }
            return null;
        }
    }
}
