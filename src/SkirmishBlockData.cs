/*
 * Serializable record pairing a campaign block with a used flag and a 1-50 block range.
 */
using System;

[Serializable]
public class SkirmishBlockData
{
    public CampaignBlock Block;

    private bool mUsed = false;

    public bool Used
    {
        get { return mUsed; }
        set { mUsed = value; }
    }

    public int MinBlock = 1;

    public int MaxBlock = 50;
}
