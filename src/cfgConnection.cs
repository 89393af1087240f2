/*
 * Holds the server base URL to which every VillageHandler request path is appended.
 */
using UnityEngine;

public static class cfgConnection
{ 
    public static  string Connection = "http://203.0.113.10/api/v1/";
}
