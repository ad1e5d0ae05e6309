/*
 * Holds a player's daily reward state, read from a Properties object when one is given. Rounds won
 * and the round cap stay -1 until set. The reward counts as open when the flag is set or a next
 * reward time above zero is pending.
 */
using UnityEngine;

public class DailyPlayerReward : URModel {
    private int			nb_rounds_won = -1;
    private int			nb_rounds_max = -1;
    private bool		is_open;
    public long			dailyRewardNextTime;

    public DailyPlayerReward(Properties properties) {
        if (properties != null) {
            this.SetProperties(properties);
        }
    }

    public int NbRoundsWon {
        get {
            return this.nb_rounds_won;
        }
    }

    public int NbRoundsMax {
        get {
            return this.nb_rounds_max;
        }
    }

    public bool IsOpen() {
        return this.is_open || this.dailyRewardNextTime > 0;
    }
}
