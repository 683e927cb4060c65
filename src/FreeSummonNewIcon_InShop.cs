/*
 * Marker set from outside through SetNew; refreshes leave it unchanged unless delayed.
 */
using UnityEngine;
using Strings;

public class FreeSummonNewIcon_InShop : NewIcon
{	
	public void SetNew(bool _isNew)
	{
		IsNew = _isNew;
	}

    protected override void UpdateNewIcon()
    {
	}

}
