/*
 * Counts what happens during a game in four nested groups: launched balls, combos, merges and
 * laps. Callers update each group only through its Aggregate, Created or Start methods, because
 * every property has a private setter. ToDictionary flattens each group into a string-keyed map of
 * ints with snake_case keys. GameStats.ToDictionary nests those maps under "balls", "combo",
 * "laps" and "merge", which gives a two-level structure. No method checks its input, so odd values
 * fall into catch-all counters or into no bucket at all.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameStats
{
    /// <summary>
    /// All four groups are created here, so the properties are never null when Aggregate or
    /// ToDictionary is first called; the private setters mean these instances are never replaced
    /// later.
    /// </summary>
    public GameStats()
    {
        Balls = new BallsStats();
        Combo = new ComboStats();
        Laps = new LapsStats();
        Merge = new MergeStats();
    }

    public BallsStats Balls { get; private set; }
    public ComboStats Combo { get; private set; }
    public LapsStats Laps { get; private set; }
    public MergeStats Merge { get; private set; }

    /// <summary>
    /// Each call builds new dictionaries from the current counter values, so later Aggregate calls
    /// do not change a map that was already returned.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("balls", Balls.ToDictionary());
        dict.Add("combo", Combo.ToDictionary());
        dict.Add("laps", Laps.ToDictionary());
        dict.Add("merge", Merge.ToDictionary());

        return dict;
    }

    /// <summary>
    /// Counts launched balls by value; only the powers of two from 1 to 4096 have their own
    /// counter.
    /// </summary>
    [Serializable]
    public class BallsStats
    {
        public BallsStats() { }

        public int CountAll { get; private set; }
        public int Count1 { get; private set; }
        public int Count2 { get; private set; }
        public int Count4 { get; private set; }
        public int Count8 { get; private set; }
        public int Count16 { get; private set; }
        public int Count32 { get; private set; }
        public int Count64 { get; private set; }
        public int Count128 { get; private set; }
        public int Count256 { get; private set; }
        public int Count512 { get; private set; }
        public int Count1024 { get; private set; }
        public int Count2048 { get; private set; }
        public int Count4096 { get; private set; }
        public int MaxLaunched { get; private set; }
        public int MaxCreated { get; private set; }

        /// <summary>
        /// CountAll rises for every value, but a value not listed below (for example 3 or 8192)
        /// matches no case, so CountAll can exceed the sum of the CountN counters.
        /// </summary>
        public void Aggregate(int ball)
        {
            CountAll++;

            switch (ball)
            {
                case 1: Count1++; break;
                case 2: Count2++; break;
                case 4: Count4++; break;
                case 8: Count8++; break;
                case 16: Count16++; break;
                case 32: Count32++; break;
                case 64: Count64++; break;
                case 128: Count128++; break;
                case 256: Count256++; break;
                case 512: Count512++; break;
                case 1024: Count1024++; break;
                case 2048: Count2048++; break;
                case 4096: Count4096++; break;
            }

            // MaxLaunched starts at 0, so zero or negative values never raise it; launching 8 and
            // then 2 leaves it at 8.
            MaxLaunched = Math.Max(MaxLaunched, ball);
        }

        /// <summary>
        /// Created only records the largest created value and does not touch CountAll or any
        /// CountN. Created(64) after Aggregate(8) gives MaxCreated 64 while MaxLaunched stays 8.
        /// </summary>
        public void Created(int ball)
        {
            MaxCreated = Math.Max(MaxCreated, ball);
        }

        public Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("count_all", CountAll);
            dict.Add("count_1", Count1);
            dict.Add("count_2", Count2);
            dict.Add("count_4", Count4);
            dict.Add("count_8", Count8);
            dict.Add("count_16", Count16);
            dict.Add("count_32", Count32);
            dict.Add("count_64", Count64);
            dict.Add("count_128", Count128);
            dict.Add("count_256", Count256);
            dict.Add("count_512", Count512);
            dict.Add("count_1024", Count1024);
            dict.Add("count_2048", Count2048);
            dict.Add("count_4096", Count4096);
            dict.Add("max_launched", MaxLaunched);
            dict.Add("max_created", MaxCreated);

            return dict;
        }
    }

    /// <summary>
    /// No combo size has its own counter below 2, so combos of 0, 1 or 10 and above all go to
    /// CountOther.
    /// </summary>
    [Serializable]
    public class ComboStats
    {
        public ComboStats() { }

        public int CountAll { get; private set; }
        public int Count2 { get; private set; }
        public int Count3 { get; private set; }
        public int Count4 { get; private set; }
        public int Count5 { get; private set; }
        public int Count6 { get; private set; }
        public int Count7 { get; private set; }
        public int Count8 { get; private set; }
        public int Count9 { get; private set; }
        public int CountOther { get; private set; }
        public int Max { get; private set; }

        public void Aggregate(int combo)
        {
            CountAll++;

            switch (combo)
            {
                case 2: Count2++; break;
                case 3: Count3++; break;
                case 4: Count4++; break;
                case 5: Count5++; break;
                case 6: Count6++; break;
                case 7: Count7++; break;
                case 8: Count8++; break;
                case 9: Count9++; break;
                // For example, Aggregate(12) adds one to CountOther and also raises Max to 12,
                // because Max is tracked for every value.
                default: CountOther++; break;
            }

            Max = Math.Max(Max, combo);
        }

        public Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("count_all", CountAll);
            dict.Add("count_2", Count2);
            dict.Add("count_3", Count3);
            dict.Add("count_4", Count4);
            dict.Add("count_5", Count5);
            dict.Add("count_6", Count6);
            dict.Add("count_7", Count7);
            dict.Add("count_8", Count8);
            dict.Add("count_9", Count9);
            dict.Add("count_other", CountOther);
            dict.Add("max", Max);

            return dict;
        }
    }

    /// <summary>
    /// Merge counters start at 3, so a merge of 2 falls into CountOther together with sizes of 10
    /// and above.
    /// </summary>
    [Serializable]
    public class MergeStats
    {
        public MergeStats() { }

        public int CountAll { get; private set; }
        public int Count3 { get; private set; }
        public int Count4 { get; private set; }
        public int Count5 { get; private set; }
        public int Count6 { get; private set; }
        public int Count7 { get; private set; }
        public int Count8 { get; private set; }
        public int Count9 { get; private set; }
        public int CountOther { get; private set; }
        public int Max { get; private set; }

        public void Aggregate(int merge)
        {
            CountAll++;

            switch (merge)
            {
                case 3: Count3++; break;
                case 4: Count4++; break;
                case 5: Count5++; break;
                case 6: Count6++; break;
                case 7: Count7++; break;
                case 8: Count8++; break;
                case 9: Count9++; break;
                default: CountOther++; break;
            }

            // Max starts at 0 and is raised by any merge size, including sizes that land in
            // CountOther.
            Max = Math.Max(Max, merge);
        }

        public Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("count_all", CountAll);
            dict.Add("count_3", Count3);
            dict.Add("count_4", Count4);
            dict.Add("count_5", Count5);
            dict.Add("count_6", Count6);
            dict.Add("count_7", Count7);
            dict.Add("count_8", Count8);
            dict.Add("count_9", Count9);
            dict.Add("count_other", CountOther);
            dict.Add("max", Max);

            return dict;
        }
    }

    /// <summary>
    /// Count is a running balance of laps; Earned and Consumed keep the gross totals that change
    /// it.
    /// </summary>
    [Serializable]
    public class LapsStats
    {
        public LapsStats() { }

        public int Max { get; private set; }
        public int Count { get; private set; }
        public int Started { get; private set; }
        public int Consumed { get; private set; }
        public int Earned { get; private set; }

        /// <summary>
        /// Start takes effect only while Started is 0. After Start(3) then Start(5), Started and
        /// Count are both 3. Start(0) leaves Started at 0, so a later Start still applies. Start
        /// overwrites Count, which discards any Aggregate amounts made before it, while Earned and
        /// Consumed keep them.
        /// </summary>
        public void Start(int amount)
        {
            if (Started == 0)
            {
                Started = amount;
                Count = amount;
            }
        }

        /// <summary>
        /// Positive amounts go to Earned, zero or negative ones to Consumed as an absolute value.
        /// After Start(3), Aggregate(2) gives Count 5, Earned 2 and Max 5. Aggregate(-4) then gives
        /// Count 1 and Consumed 4, and Max stays 5.
        /// </summary>
        public void Aggregate(int amount)
        {
            Count += amount;

            if (amount > 0)
            {
                Earned += amount;
                // Max is checked only on gains, since spending can never raise Count. Start does
                // not set Max, so if no laps are ever earned Max stays 0 even when Started is 3.
                Max = Count > Max ? Count : Max;
            }
            else
            {
                Consumed += Math.Abs(amount);
            }
        }

        /// <summary>
        /// The "max" key reports the highest balance reached through Aggregate, not the starting
        /// amount.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("started", Started);
            dict.Add("count", Count);
            dict.Add("consumed", Consumed);
            dict.Add("earned", Earned);
            dict.Add("max", Max);

            return dict;
        }
    }
}
