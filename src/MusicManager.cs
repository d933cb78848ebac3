using UnityEngine;

public class MusicManager
{
    /// <summary>
    /// SongIndex must stay in 0..11 because every step wraps with % 12; LastIndex starts at -1 so
    /// the first pick is never excluded.
    /// </summary>
    private static int SongIndex = 0, LastIndex = -1;
    private static AudioClip LastSong = null;

    // sets the first song to start playing on game start
    public static AudioClip GetFirstSong()
    {
        // The upper bound of Random.Range(int,int) is exclusive, so this yields 0..11 and assumes
        // PianoOstinatos holds at least 12 clips.
        SongIndex = Random.Range(0, 12);
        return GameAssets.Ini.PianoOstinatos[SongIndex];
    }

    // selects a random new song to play once the current one ends
    public static AudioClip GetNextSong()
    {
        int r = SongIndex;                                      // Start from the current index so the loop picks a different song

        // The loop always runs at least once because r starts equal to SongIndex; each offset is
        // nonzero mod 12, so only a LastIndex hit forces a retry.
        while (r == LastIndex || r == SongIndex)                // Select song until we have a valid one
        {
            switch (Random.Range(0, 4))                         // NOTE: We don't want to just pick a random index, this array is a circle of fifths
            {
                // Example: from index 11, +3 wraps to 2, +5 to 4, +7 to 6 and +10 to 9.
                case 0: { r = (SongIndex + 3) % 12; break; }
                case 1: { r = (SongIndex + 5) % 12; break; }
                case 2: { r = (SongIndex + 7) % 12; break; }
                case 3: { r = (SongIndex + 10) % 12; break; }
            }
        }

        LastIndex = SongIndex;                                  // Remember the previous song so it is not picked again right away
        SongIndex = r;                                          // Update current song index

        return GameAssets.Ini.PianoOstinatos[SongIndex];        // Return the valid song AudioClip
    }
}
