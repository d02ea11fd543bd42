/*
 * Turns an electron configuration string into electron counts for seven shells. It first expands a
 * bracketed noble-gas core into its shell counts. Then it adds each subshell's electrons to the
 * shell given by its principal number.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class ElectronParser
{
    private static readonly Dictionary<string, int[]> NobleGases = new Dictionary<string, int[]>
    {
        { "[He]", new int[]{2} },
        { "[Ne]", new int[]{2, 8} },
        { "[Ar]", new int[]{2, 8, 8} },
        { "[Kr]", new int[]{2, 8, 18, 8} },
        { "[Xe]", new int[]{2, 8, 18, 18, 8} },
        { "[Rn]", new int[]{2, 8, 18, 32, 18, 8} }
    };

    public static int[] Parse(string config)
    {
        int[] shellCounts = new int[7]; // K, L, M, N, O, P, Q

        // 1. 貴ガス記号の解決 [Xx] を探す
        foreach (var gas in NobleGases)
        {
            // Only the first core found is applied, and it is removed so that the token pass sees
            // just the outer subshells.
            if (config.Contains(gas.Key))
            {
                for (int i = 0; i < gas.Value.Length; i++) shellCounts[i] = gas.Value[i];
                config = config.Replace(gas.Key, "").Trim();
                break;
            }
        }

        // 2. 残りの配置を解析 (例: 3s1, 3p6)
        string[] tokens = config.Split(' ');
        foreach (var token in tokens)
        {
            if (string.IsNullOrEmpty(token)) continue;

            // The pattern is not anchored, so 3d10 gives shell 3 and count 10; a token without
            // digits, a letter s, p, d or f, and digits is skipped.
            Match match = Regex.Match(token, @"(\d+)[spdf](\d+)");
            if (match.Success)
            {
                int n = int.Parse(match.Groups[1].Value);
                int count = int.Parse(match.Groups[2].Value);
                // Counts add onto the core's values: [Ne] 3s2 3p4 gives 2, 8, 6, 0, 0, 0, 0.
                // Principal numbers outside 1–7 are dropped.
                if (n >= 1 && n <= 7) shellCounts[n - 1] += count;
            }
        }
        return shellCounts;
    }
}
