/*
 * Pairs a level range (StartLevel to EndLevel) with named objects, each carrying a Percent value.
 */
using System;

namespace TunnelLordsData
{
    public class ObjectAmount
    {
        public String Name;

        public double Percent;
    }

    public class MapLevelData
    {
        public int StartLevel;
        public int EndLevel;

        public ObjectAmount[] ObjectsInLevel;
    }

}
