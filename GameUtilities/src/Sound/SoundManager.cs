/*
 * Loads a table of keys and asset names at construction and plays sound effects by key, each as a
 * new SoundEffectInstance wrapped in a SoundInfo and tracked in currentSounds. As a game
 * component, each Update walks that list: stopped or silent instances are removed and disposed,
 * and fading ones move their volume by 0.01 per update between zero and the manager Volume.
 * PlaySounds hands a sequence to a SoundQueue, and when a sound with a nonzero QueueNumber ends,
 * StopSound(SoundInfo) takes the next one from the queue and starts it. Keys match
 * case-insensitively throughout, because every lookup uses the dictionary's comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace GameUtilities.Sound
{
    public class SoundManager : SoundManagerBase
    {
        public SoundManager(Game game)
            : this(game, false, 1.0f)
        {
        }

        /// <summary>
        /// The invariant ignore-case comparer is reused by every search of currentSounds, so "Jump"
        /// and "jump" are one key everywhere.
        /// </summary>
        private readonly Dictionary<string, SoundEffect> soundDictionary =
            new Dictionary<string, SoundEffect>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// An entry leaves this list only through StopSound(SoundInfo), which Update calls once the
        /// instance has stopped or gone silent.
        /// </summary>
        private readonly List<SoundInfo> currentSounds = new List<SoundInfo>();
        private readonly SoundQueue soundQueue = new SoundQueue();

        public SoundManager(Game game, bool muted, float volume)
            : base(game)
        {
            // Volume is read when each instance is created, so setting it here sets the starting
            // level of every later sound; the base setter clamps it to 0..1.
            Volume = volume;
            Muted = muted;

            // The loaded table maps keys to asset names under the Sound folder; a table entry
            // valued "a/b" loads the asset "Sound/a/b".
            var soundData = game.Content.Load<Dictionary<string, string>>("Sound/SoundData");
            foreach (KeyValuePair<string, string> keyAndAssetName in soundData)
            {
                // AddSound skips keys that differ only by case from one already added, so the
                // first of them wins.
                AddSound(keyAndAssetName.Key, game.Content.Load<SoundEffect>("Sound/" + keyAndAssetName.Value));
            }
        }

        /// <summary>
        /// Only the list is new; it holds the same SoundInfo objects, so changing their fade flags
        /// still affects playback.
        /// </summary>
        public List<SoundInfo> GetPlayingSounds()
        {
            // The list is copied so that it can't be modified outside of the class.
            return currentSounds.ToList();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (currentSounds.Count == 0)
            {
                return;
            }
            updateCurrentSounds();
        }

        private void updateCurrentSounds()
        {
            // Walks backwards because StopSound removes the entry at i and may append a queued
            // sound; removal leaves lower indices unchanged, and an appended sound is not visited
            // until the next update.
            for (int i = currentSounds.Count - 1; i >= 0; i--)
            {
                SoundInfo currentSound = currentSounds[i];
                // A volume of zero counts as finished, so a fade-out stops on the update after it
                // reaches zero, and a sound created while Volume is 0 stops on the first update.
                if (currentSound.Instance.State == SoundState.Stopped || currentSound.Instance.Volume == 0)
                {
                    StopSound(currentSound);
                    continue;
                }

                // Fading out wins over fading in, since the continue skips the fade-in step.
                if (currentSound.IsFadingOut)
                {
                    // From 0.5, fifty updates bring the volume to 0, and the next update stops the
                    // sound.
                    currentSound.Instance.Volume =
                        MathHelper.Clamp(currentSound.Instance.Volume - 0.01f, 0, Volume);
                    continue;
                }

                if (currentSound.IsFadingIn)
                {
                    // IsFadingIn stays set, so the volume keeps rising until it reaches Volume;
                    // from 0.01 to 0.5 takes 49 updates.
                    currentSound.Instance.Volume =
                        MathHelper.Clamp(currentSound.Instance.Volume + 0.01f, 0, Volume);
                }
            }
        }

        public void AddSound(string key, SoundEffect soundEffect)
        {
            // A null key, a null effect or a key already present in any letter case is ignored
            // without error.
            if (key == null || soundEffect == null || soundDictionary.ContainsKey(key))
            {
                return;
            }
            soundDictionary.Add(key, soundEffect);
        }

        public void PlaySound(string key)
        {
            PlaySound(key, false, false, MultiplePlayOptions.Repeat);
        }

        public void PlaySound(string key, bool isLooped)
        {
            PlaySound(key, isLooped, false, MultiplePlayOptions.Repeat);
        }

        public void PlaySound(string key, MultiplePlayOptions multiplePlayOptions)
        {
            PlaySound(key, false, false, multiplePlayOptions);
        }

        public void PlaySound(string key, bool isLooped, bool fadesIn, MultiplePlayOptions multiplePlayOptions)
        {
            // When muted, the request is dropped before the key is checked, so an unknown key
            // throws only while not muted.
            if (Muted || key == null)
            {
                return;
            }
            if (!soundDictionary.ContainsKey(key))
            {
                throw new ArgumentException("This sound key doesn't exist.", "key");
            }
            // Single drops the request if any tracked instance uses the key, including one already
            // stopped but not yet removed by Update.
            if ((multiplePlayOptions == MultiplePlayOptions.Single) && IsSoundPlayingNow(key))
            {
                return;
            }
            if ((multiplePlayOptions == MultiplePlayOptions.SingleExtend) && IsSoundPlayingNow(key))
            {
                // SingleExtend never starts a second instance; at most it turns a fading loop back
                // up.
                AttemptExtendSound(key);
                return;
            }
            // Repeat, or any option when nothing with this key is tracked, starts a new instance
            // alongside any others.
            PlaySoundInstance(CreateSoundInfo(key, isLooped, fadesIn));
        }

        private void AttemptExtendSound(string key)
        {
            SoundInfo info = GetPlayingSoundInfo(key);
            if (info == null)
            {
                return;
            }
            // Only a looped sound that is fading out is reversed; a one-shot sound or one not
            // fading is left as it is.
            if (info.Instance.IsLooped && info.IsFadingOut)
            {
                info.IsFadingIn = true;
                info.IsFadingOut = false;
            }
        }

        public void PlaySounds(params string[] keys)
        {
            PlaySounds(false, keys);
        }

        /// <summary>
        /// Plays the keys one after another through the queue, with only the last one optionally
        /// looping. Muted, nothing plays, as in PlaySound. An empty array fails on the last-index
        /// access.
        /// </summary>
        public void PlaySounds(bool isLastSoundLooped, params string[] keys)
        {
            if (Muted)
            {
                return;
            }
            // A single key bypasses the queue and plays with the Repeat option.
            if (keys.Length == 1)
            {
                PlaySound(keys[0], isLastSoundLooped);
                return;
            }
            // Unknown keys throw KeyNotFoundException from the dictionary indexer while these are
            // built, before anything is queued or played.
            SoundInfo[] soundsInfos = new SoundInfo[keys.Length];
            int lastIndex = keys.Length - 1;
            for (int i = 0; i < lastIndex; i++)
            {
                soundsInfos[i] = CreateSoundInfo(keys[i]);
            }
            soundsInfos[lastIndex] = CreateSoundInfo(keys[lastIndex], isLastSoundLooped);
            // With three keys, the first plays now, the second starts when the first ends, and the
            // third, looped if requested, follows.
            int queueNumber = soundQueue.QueueSounds(soundsInfos);
            PlaySoundInstance(soundQueue.DeQueue(queueNumber));
        }

        public bool IsSoundPlaying(string key)
        {
            foreach (SoundInfo info in currentSounds)
            {
                // Any tracked instance counts, even one stopped by StopSound(string) but not yet
                // removed by Update.
                if (soundDictionary.Comparer.Equals(info.Key, key))
                {
                    return true;
                }
            }
            return false;
        }

        public void StopSound(string key)
        {
            if (key == null)
            {
                return;
            }
            foreach (SoundInfo info in currentSounds)
            {
                if (soundDictionary.Comparer.Equals(info.Key, key))
                {
                    // Only Stop is called here; the next Update removes and disposes the entry
                    // and, for a queued sound, starts the next sound in its queue.
                    info.Instance.Stop();
                }
            }
        }

        public void FadeSound(string key)
        {
            if (key == null)
            {
                return;
            }
            foreach (SoundInfo info in currentSounds)
            {
                if (soundDictionary.Comparer.Equals(info.Key, key))
                {
                    // Every tracked instance with this key fades, and Update stops each one after
                    // its volume reaches zero.
                    info.IsFadingOut = true;
                }
            }
        }

        private void StopSound(SoundInfo info)
        {
            // A QueueNumber of zero marks a sound that came from no queue.
            if (info.QueueNumber != 0)
            {
                SoundInfo queuedInfo = soundQueue.DeQueue(info.QueueNumber);
                // The next queued sound inherits a fade-out, so fading a sequence keeps fading its
                // later sounds.
                if (info.IsFadingOut)
                {
                    queuedInfo.IsFadingOut = info.IsFadingOut;
                }
                queuedInfo.Instance.Play();
                currentSounds.Add(queuedInfo);
            }
            currentSounds.Remove(info);
            // The instance is disposed here, so a SoundInfo must not be played again once removed.
            info.Instance.Dispose();
        }

        private void PlaySoundInstance(SoundInfo info)
        {
            info.Instance.Play();
            currentSounds.Add(info);
        }

        private SoundInfo CreateSoundInfo(string key)
        {
            return CreateSoundInfo(key, false, false);
        }

        private SoundInfo CreateSoundInfo(string key, bool isLooped)
        {
            return CreateSoundInfo(key, isLooped, false);
        }

        private SoundInfo CreateSoundInfo(string key, bool isLooped, bool fadesIn)
        {
            SoundEffectInstance instance = soundDictionary[key].CreateInstance();
            // The manager Volume is copied now; later changes to it only cap the fade steps of
            // instances already playing.
            instance.Volume = Volume;
            instance.IsLooped = isLooped;
            if (fadesIn)
            {
                // A fade-in starts at 0.01 rather than 0, so Update's silent check does not stop
                // it at once.
                instance.Volume = 0.01f;
            }
            return new SoundInfo(key, instance) { IsFadingIn = fadesIn };
        }

        private SoundInfo CreateSoundInfoWithStartingVolume(string key, float startingVolume, bool isLooped, bool fadesIn)
        {
            SoundInfo info = CreateSoundInfo(key, isLooped, fadesIn);
            // This replaces the level set by CreateSoundInfo, including the 0.01 fade-in start; a
            // starting volume of 0 makes the next Update stop the sound.
            info.Instance.Volume = startingVolume;
            return info;
        }

        private bool IsSoundPlayingNow(string newKey)
        {
            return GetPlayingSoundInfo(newKey) != null;
        }

        /// <summary>
        /// A linear search that returns the first tracked instance whose key matches under the
        /// dictionary's comparer, or null.
        /// </summary>
        private SoundInfo GetPlayingSoundInfo(string key)
        {
            foreach (SoundInfo info in currentSounds)
            {
                if (soundDictionary.Comparer.Equals(info.Key, key))
                {
                    return info;
                }
            }
            return null;
        }
    }
}
