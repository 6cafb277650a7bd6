/*
 * Keeps numbered first-in-first-out queues of SoundInfo. QueueSounds stores its items under the
 * lowest free number and returns that number. DeQueue hands the items back in order and drops each
 * queue once it is empty, so its number can be reused.
 */
using System.Collections.Generic;
using System.Linq;

namespace GameUtilities.Sound
{
    internal class SoundQueue
    {
        private Dictionary<int, Queue<SoundInfo>> soundQueueDictionary = new Dictionary<int, Queue<SoundInfo>>();

        public int QueueSounds(params SoundInfo[] soundInfos)
        {
            int queueNumber = generateQueueNumber();

            var soundInfoQueue = new Queue<SoundInfo>(soundInfos.Length);

            for (int i = 0; i < soundInfos.Length; i++)
            {
                soundInfoQueue.Enqueue(soundInfos[i]);
            }

            soundQueueDictionary.Add(queueNumber,soundInfoQueue);

            return queueNumber;
        }

        public SoundInfo DeQueue(int queueNumber)
        {
            // An unknown or already emptied number throws KeyNotFoundException. A queue made from
            // zero items throws InvalidOperationException here.
            SoundInfo soundInfo = soundQueueDictionary[queueNumber].Dequeue();

            if (soundQueueDictionary[queueNumber].Count == 0)
            {
                soundQueueDictionary.Remove(queueNumber);
                soundInfo.QueueNumber = 0;
            }

            return soundInfo;
        }

        private int generateQueueNumber()
        {
            int keyValue = 1;

            // Scans upward from 1, so with queues 1 and 3 held it returns 2.
            while (soundQueueDictionary.Keys.Contains(keyValue))
            {
                keyValue++;
            }
            return keyValue;
        }
    }
}
