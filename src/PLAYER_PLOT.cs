/*
 * Parses a name;value pair from a semicolon-separated string; any text after a second semicolon is
 * dropped.
 */
using UnityEngine;

public class PLAYER_PLOT
{
	public string PLOTname;
	public string PLOTvalue;

    public PLAYER_PLOT(string raw_plot_string)
	{
		string[] t_plot_array = raw_plot_string.Split(';');
        PLOTname = t_plot_array[0];
        PLOTvalue = t_plot_array[1];
	}
	
}
