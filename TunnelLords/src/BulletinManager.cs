/*
 * Decides when a bulletin should be shown as the drillship descends. ResetBulletins loads every
 * bulletin from content and keeps those whose titles are not in the completed list. Update then
 * queues the first remaining bulletin whose depth has been reached. PopBulletinData returns that
 * bulletin, records its title as completed and clears the queue. ResetBulletins must run before
 * Update or PopBulletinData, which use the list it builds.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using TunnelLordsData;

namespace TunnelLords
{
    class BulletinManager
    {
        readonly ContentManager content;
        readonly int townYLevel;

        List<string> completedBulletinNames;
        List<BulletinData> uncompletedBulletins;

        /// <summary>
        /// -1 means nothing is queued; otherwise this is an index into uncompletedBulletins.
        /// </summary>
        int queuedBulletinIndex = -1;
        bool showBulletins = true;

        public BulletinManager(ContentManager content, int townYLevel, bool showBulletins)
        {
            ShowBulletins = showBulletins;
            this.content = content;
            this.townYLevel = townYLevel;
        }

        public bool ShowInstructionGraphic
        {
            get { return ShowBulletins && GetCompletedBulletinNames().Count == 0; }
        }

        public bool ShowBulletins
        {
            get { return showBulletins; }
            set { showBulletins = value; }
        }

        public bool IsBulletinQueued
        {
            get { return queuedBulletinIndex != -1; }
        }

        public void ResetBulletins(List<string> completedBulletinNames)
        {
            queuedBulletinIndex = -1;

            // The caller's list is kept, not copied, and later PopBulletinData calls append to it.
            if (completedBulletinNames == null) completedBulletinNames = new List<string>();
            this.completedBulletinNames = completedBulletinNames;

            List<BulletinData> allBulletins = content.Load<List<BulletinData>>("BulletinData");

            uncompletedBulletins = new List<BulletinData>();
            for(int i = 0; i < allBulletins.Count; ++i)
            {
                if(!completedBulletinNames.Contains(allBulletins[i].Title))
                {
                    uncompletedBulletins.Add(allBulletins[i]);
                }
            }
        }

        public BulletinData PopBulletinData()
        {
            // Requires IsBulletinQueued; with the index at -1 the list indexer throws.
            BulletinData bulletin = uncompletedBulletins[queuedBulletinIndex];
            RemoveIndexFromQueue();
            return bulletin;
        }

        public void Update(int depth)
        {
            if (!ShowBulletins) return;

            if(queuedBulletinIndex == -1)
            {
                CheckToQueueBulletin(depth);
            }
        }

        void CheckToQueueBulletin(int depth)
        {
            for(int i = 0; i < uncompletedBulletins.Count; ++i)
            {
                // Bulletin depths are relative to the town: with townYLevel 34, a bulletin at
                // Depth 10 queues once depth reaches 44. The first match in content order wins.
                if (uncompletedBulletins[i].Depth + townYLevel <= depth)
                {
                    queuedBulletinIndex = i;
                    return;
                }
            }
        }

        public List<string> GetCompletedBulletinNames()
        {
            return completedBulletinNames;
        }

        void RemoveIndexFromQueue()
        {
            completedBulletinNames.Add(uncompletedBulletins[queuedBulletinIndex].Title);
            uncompletedBulletins.RemoveAt(queuedBulletinIndex);
            queuedBulletinIndex = -1;
        }
    }
}
