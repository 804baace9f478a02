/*
 * Returns the process arguments, never null, and reports whether any argument exactly equals
 * "nonetwork". The match is case-sensitive and compares whole arguments.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

public static class CommandLineArguments
{
	public static String[] GetCommandLineArgs()
	{
		String[] commands = System.Environment.GetCommandLineArgs();
		
		if(commands == null)
		{
			commands = new string[0];
		}
		return commands;
	}
	
	public static bool isNoNetwork()
	{																		
		return GetCommandLineArgs().Contains(@"nonetwork");		
	}
}
