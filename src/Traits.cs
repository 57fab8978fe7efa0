/*
 * Holds speed, aggression and noDecay amounts with a running sum, so each ratio is its amount over
 * the total, e.g. adding 2, 1 and 1 gives a speed ratio of 0.5.
 */
using UnityEngine;

public class Traits
{
    private float[] traits = new float[3];
    private float sum;

    public Traits()
    {
        // The array starts zeroed, so sum starts at 0 and the ratios are NaN until something is
        // added.
        sum = 0;
        for (int i = 0; i < traits.Length; i++)
        {
            sum += traits[i];
        }
    }

    public float GetSpeed()
    {
        return traits[0];
    }

    public float GetSpeedRatio()
    {
        return GetSpeed()/sum;
    }

    public void AddSpeed(float speed)
    {
        traits[0] += speed;
        sum += speed;
    }

    public float GetAggression()
    {
        return traits[1];
    }

    public float GetAggressionRatio()
    {
        return GetAggression()/sum;
    }

    public void AddAggression(float aggression)
    {
        traits[1] += aggression;
        sum += aggression;
    }

    public float GetNoDecay()
    {
        return traits[2];
    }

    public float GetNoDecayRatio()
    {
        return GetNoDecay()/sum;
    }

    public void AddNoDecay(float nodec)
    {
        traits[2] += nodec;
        sum += nodec;
    }
}
