/*
 * Holds the best recorded flight time, shown as the best score.
 */
using UnityEngine;

public class DataVO {
    public float maxTime;
}
