/*
 * Serializable starting block: grid column x, row y and a block id key.
 */
using System;

[Serializable]
public class InitialBlock
{
    public int x;
    public int y;
    public int block_id;
}
