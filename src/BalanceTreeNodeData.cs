/*
 * Holds one leaf's signed weight, where a negative value marks a balloon and anything else marks a
 * weight, plus fixed and hidden flags; it reads and writes the leaf text used in tree strings.
 */
using System;

public class BalanceTreeNodeData
{	
	private int	weight;

	public bool isHidden;
	public bool isFixed;

	
	/// <summary>
	/// Leading 'F' and '?' set the flags in any order, and the rest must parse as an integer. For
	/// example, "?F-2" is a hidden, fixed balloon of -2, while "F" alone throws ArgumentException.
	/// </summary>
	public BalanceTreeNodeData(string str)
	{
		int idx = 0;
		
		for (idx=0; idx<str.Length;idx++)
		{
			if(BalanceTreeNodeData.isLeafModifierChar(str[idx]) == true)
			{
				if(str[idx] == 'F')
				{
					isFixed=true;
				}
				if(str[idx] == '?')
				{
					isHidden=true;
				}
				continue;
			}
			break;
		}

		try{
			weight = Int32.Parse(str.Substring(idx, str.Length-idx));
		}
		catch
		{
			throw new ArgumentException("Error bad format for leaf node string ["+str+"] !");
		}		
	}
	
	public BalanceTreeNodeData(int val) : this(val, false)
	{
		weight = val;
	}
	
	public BalanceTreeNodeData(int val, bool _isFixed)
	{
		weight = val;
		isFixed = _isFixed;
	}		
	
	
	
	public override string ToString()
	{
		return	(isHidden ? "?" : string.Empty) + (isFixed ? "F" : string.Empty) + weight.ToString();
	}
	
	public int GetWeight()
	{
		return weight;
	}
	
	public void SetWeight(int w)
	{
		weight = w;
	}
	
	public bool IsBalloon()
	{
		return weight < 0 ? true : false;
	}
	
	public bool IsWeight()
	{
		return !IsBalloon();
	}
	
	public static bool isLeafModifierChar(char c)
	{
		switch(c)
		{
		case '?':
		case 'F': return true;
		default: return false;			
		}
	}
   	
	public static bool isNumericChar(char c)
	{
		switch(c)
		{
		// '-' counts as numeric so the tree parser can pass negative values through.
		case '-':
		case '0':
		case '1':
		case '2':
		case '3':
		case '4':
		case '5':
		case '6':
		case '7':
		case '8':
		case '9': return true;
		default: return false;			
		}
	}
}
