/*
 * Picks the order in which a soundtrack's loops play by walking a directed graph per soundtrack:
 * each square bool matrix marks which loop may follow which, and node 0 is a start node that is
 * never played itself. GetNextValues steps from the current node to a random successor, appends it
 * to Sequence and returns that loop's beat symbols. GetNextClip later replays the same Sequence to
 * hand out matching audio clips, so beat data and music follow one path. Start must run before
 * either is used, and Reset rewinds the walk to node 0 but keeps the graphs.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoopManager : MonoBehaviour
{

    SoundtrackValues soundtrackValues;
    SoundManager soundManager;

    public AudioClip[] GoldTeethAudioClips;
    public AudioClip[] SparksAudioClips;
    public AudioClip[] FashionShoppingAudioClips;
    public AudioClip[] AfterglowAudioClips;
    /// <summary>
    /// Node numbers in the order they were chosen; entry 0 is the start node, and each later entry
    /// n maps to beat data and clip index n - 1.
    /// </summary>
    public List<int> Sequence;

    /// <summary>
    /// Adjacency matrices: [from, to] is true when loop to may follow loop from; each side counts
    /// the start node 0 as well.
    /// </summary>
    bool[,] connectionsGoldTeeth;
    bool[,] connectionsSparks;
    bool[,] connectionsFashionShopping;
    bool[,] connectionsAfterglow;
    /// <summary>
    /// Per-soundtrack tallies, one slot per matrix row, incremented each time a node is chosen.
    /// </summary>
    int[] GoldTeethCount;
    int[] SparksCount;
    int[] FashionShoppingCount;
    int[] AfterGlowCount;
    /// <summary>
    /// Node the walk stands on; it starts at 0, so the first step reads the start node's row.
    /// </summary>
    int currentLoop;
    /// <summary>
    /// Position in Sequence of the last clip handed out; GetNextClip advances it before reading, so
    /// entry 0 is never used for a clip.
    /// </summary>
    int loopSoundtrackCounter = 0;


    void Start()
    {
        soundtrackValues = FindObjectOfType<SoundtrackValues>();
        soundManager = FindObjectOfType<SoundManager>();
        // Each matrix side equals its count array length; the matrices must exist before the Set
        // calls below fill in their edges.
        connectionsGoldTeeth = new bool[6, 6];
        connectionsSparks = new bool[11, 11];
        connectionsFashionShopping = new bool[9, 9];
        connectionsAfterglow = new bool[13, 13];

        GoldTeethCount = new int[6];
        SparksCount = new int[11];
        FashionShoppingCount = new int[9];
        AfterGlowCount = new int[13];

        Sequence = new List<int>(0);

        SetGoldTeeth();
        SetSparks();
        SetFasionShopping();
        SetAfterglow();


    }



    public char[] GetNextValues(string soundtrack, int difficultyLevel)
    {
        // The first call seeds Sequence with start node 0 and recurses once, so the caller always
        // gets a real loop's values, never the start node's.
        if (Sequence.Count == 0)
        {
            Sequence.Add(0);
            GetCountArray(soundtrack)[0]++;
            return GetNextValues(soundtrack, difficultyLevel);
        }
        else
        {
            // Candidates are all columns set in the current row; every node reachable from 0 in
            // the four graphs has at least one, so the list is never empty.
            List<int> list = GetPossibilities(soundtrack);
            int index = ChoosePossibility(list);
            currentLoop = index;
            Sequence.Add(index);
            // Example: from node 0 in sparks the only edge leads to 1, so Sequence gets 1 and the
            // values for loop index 0 are requested.
            int i = index - 1;
            GetCountArray(soundtrack)[i]++;
            return soundtrackValues.GetValues(soundtrack, i, difficultyLevel);      // -1 for removing empty element 1
        }
    }



    /// <summary>
    /// Lists the successors of currentLoop in ascending column order.
    /// </summary>
    List<int> GetPossibilities(string soundtrack)
    {
        bool[,] matrix = GetMatrix(soundtrack);
        List<int> possibilities = new List<int>(0);

        for (int i = 0; i < matrix.GetLength(0); i++)
        {
            if (matrix[currentLoop, i])
            {
                possibilities.Add(i);
            }
        }
        return possibilities;
    }

    public AudioClip GetNextClip(string soundtrack)
    {
        // Example: with Sequence [0, 2, 3], the first call moves the counter to 1 and returns clip
        // 1 for node 2; Sequence must already hold an entry at the new position, so GetNextValues
        // has to stay ahead of this method.
        loopSoundtrackCounter++;
        int index = Sequence[loopSoundtrackCounter];
        return GetAudioClips(soundtrack)[index - 1];
    }



    int ChoosePossibility(List<int> possibilities)
    {
        // The integer overload excludes the upper bound, so each candidate is equally likely.
        int randomIndex = Random.Range(0, possibilities.Count);
        return possibilities[randomIndex];
    }

    void LogPossibilities(List<int> list)
    {
        string log = string.Empty;
        log += "POSSIBILITIES  FOR CURRENT LOOP (" + currentLoop + ")\n";
        for (int i = 0; i < list.Count; i++)
        {
            log += "\t" + list[i];
        }
        Debug.Log(log);
    }

    /// <summary>
    /// Prints the matrix as a grid of 0 and 1 with row and column labels; GetLength(0) serves both
    /// loops because every matrix is square.
    /// </summary>
    void LogMatrix(string soundtrack)
    {
        bool[,] matrix = GetMatrix(soundtrack);
        string head = string.Empty;
        for (int i = 0; i < matrix.GetLength(0); i++)
        {
            head += "\t" + i;
        }
        Debug.Log(head);
        for (int i = 0; i < matrix.GetLength(0); i++)
        {
            string Log = i + "\t";
            for (int j = 0; j < matrix.GetLength(0); j++)
            {
                string current = matrix[i, j] ? "1" : "0";
                Log += current + "\t";
            }
            Debug.Log(Log);
        }
    }

    /// <summary>
    /// Rewinds the walk and the clip counter so the next GetNextValues reseeds from node 0; the
    /// graphs built in Start are kept.
    /// </summary>
    public void Reset()
    {
        GoldTeethCount = new int[6];
        SparksCount = new int[11];
        FashionShoppingCount = new int[9];
        AfterGlowCount = new int[13];
        Sequence = new List<int>(0);
        loopSoundtrackCounter = 0;
        currentLoop = 0;
    }

    void SetGoldTeeth()
    {
        // GetMatrix maps goldTeethEasy to the same matrix as goldTeeth, so these edges serve both
        // names.
        string soundtrack = "goldTeethEasy";
        SetConnection(soundtrack, 0, 1);
        SetConnection(soundtrack, 0, 2);
        SetConnection(soundtrack, 1, 2);
        SetConnection(soundtrack, 1, 3);
        SetConnection(soundtrack, 2, 3);
        SetConnection(soundtrack, 2, 5);
        SetConnection(soundtrack, 3, 4);
        SetConnection(soundtrack, 4, 1);
        SetConnection(soundtrack, 4, 5);
        SetConnection(soundtrack, 4, 2);
        SetConnection(soundtrack, 5, 3);
    }

    void SetSparks()
    {
        string soundtrack = "sparks";
        SetConnection(soundtrack, 0, 1);
        SetConnection(soundtrack, 1, 2);
        SetConnection(soundtrack, 2, 3);
        SetConnection(soundtrack, 2, 5);
        SetConnection(soundtrack, 3, 4);
        SetConnection(soundtrack, 4, 5);
        SetConnection(soundtrack, 4, 6);
        SetConnection(soundtrack, 5, 6);
        SetConnection(soundtrack, 5, 7);
        SetConnection(soundtrack, 6, 7);
        SetConnection(soundtrack, 7, 8);
        SetConnection(soundtrack, 8, 2);
        SetConnection(soundtrack, 8, 3);

    }

    void SetFasionShopping()
    {
        string soundtrack = "fashionShopping";
        SetConnection(soundtrack, 0, 1);
        SetConnection(soundtrack, 1, 4);
        SetConnection(soundtrack, 2, 6);
        SetConnection(soundtrack, 2, 7);
        SetConnection(soundtrack, 4, 2);
        SetConnection(soundtrack, 4, 5);
        SetConnection(soundtrack, 5, 2);
        SetConnection(soundtrack, 5, 8);
        SetConnection(soundtrack, 6, 5);
        SetConnection(soundtrack, 6, 8);
        SetConnection(soundtrack, 7, 6);
        SetConnection(soundtrack, 8, 2);
    }

    void SetAfterglow()
    {
        string soundtrack = "afterglow";
        SetConnection(soundtrack, 0, 2);
        SetConnection(soundtrack, 2, 3);
        SetConnection(soundtrack, 3, 4);
        SetConnection(soundtrack, 4, 7);
        SetConnection(soundtrack, 4, 10);
        SetConnection(soundtrack, 4, 11);
        SetConnection(soundtrack, 5, 4);
        SetConnection(soundtrack, 6, 5);
        SetConnection(soundtrack, 7, 8);
        SetConnection(soundtrack, 8, 9);
        SetConnection(soundtrack, 9, 5);
        SetConnection(soundtrack, 9, 6);
        SetConnection(soundtrack, 9, 12);
        SetConnection(soundtrack, 10, 7);
        SetConnection(soundtrack, 11, 7);
        SetConnection(soundtrack, 12, 3);
    }

    /// <summary>
    /// Adds one directed edge; edges are only ever added here, never removed.
    /// </summary>
    void SetConnection(string soundtrack, int fromLoop, int toLoop)
    {
        bool[,] matrix = GetMatrix(soundtrack);
        matrix[fromLoop, toLoop] = true;
    }

    /// <summary>
    /// Both gold teeth names share one matrix; an unknown name logs an error and returns null.
    /// </summary>
    bool[,] GetMatrix(string soundtrack)
    {
        if (soundtrack.Equals("goldTeeth") || soundtrack.Equals("goldTeethEasy"))
        {
            return connectionsGoldTeeth;
        }
        else if (soundtrack.Equals("sparks"))
        {
            return connectionsSparks;
        }
        else if (soundtrack.Equals("fashionShopping"))
        {
            return connectionsFashionShopping;
        }
        else if (soundtrack.Equals("afterglow"))
        {
            return connectionsAfterglow;
        }
        Debug.LogError("INVALID SOUNDTRACK: " + soundtrack);
        return null;
    }

    /// <summary>
    /// Same name mapping as GetMatrix, applied to the public clip arrays, which are indexed by node
    /// number minus one.
    /// </summary>
    AudioClip[] GetAudioClips(string soundtrack)
    {
        if (soundtrack.Equals("goldTeeth") || soundtrack.Equals("goldTeethEasy"))
        {
            return GoldTeethAudioClips;
        }
        else if (soundtrack.Equals("sparks"))
        {
            return SparksAudioClips;
        }
        else if (soundtrack.Equals("fashionShopping"))
        {
            return FashionShoppingAudioClips;
        }
        else if (soundtrack.Equals("afterglow"))
        {
            return AfterglowAudioClips;
        }
        else
        {
            Debug.LogError("INVALID SOUNDTRACK");
            return null;
        }
    }

    int[] GetCountArray(string soundtrack)
    {
        if (soundtrack.Equals("goldTeeth") || soundtrack.Equals("goldTeethEasy"))
        {
            return GoldTeethCount;
        }
        else if (soundtrack.Equals("sparks"))
        {
            return SparksCount;
        }
        else if (soundtrack.Equals("fashionShopping"))
        {
            return FashionShoppingCount;
        }
        else if (soundtrack.Equals("afterglow"))
        {
            return AfterGlowCount;
        }
        else
        {
            Debug.LogError("INVALID SOUNDTRACK");
            return null;
        }
    }


    /// <summary>
    /// Prints the chosen node path, start node included, separated by tabs.
    /// </summary>
    private void LogSequence()
    {
        string seq = string.Empty;
        for (int i = 0; i < Sequence.Count; i++)
        {
            seq += Sequence[i].ToString() + "\t";
        }
        Debug.Log(seq);
    }
}
