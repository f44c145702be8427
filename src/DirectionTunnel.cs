using UnityEngine;

[CreateAssetMenu(fileName = "DirectionTunnel", menuName = "MapSettings/DirectionTunnel", order = 0)]
public class DirectionTunnel : MapSettings
{
    public override int[,] GenerateMap(int[,] map,float seed)
    {
        int width = map.GetUpperBound(0);
        int height = map.GetUpperBound(1);
        
        // The tunnel is carved by writing 0 into this array.
        map = MapFunctions.GenerateArray(width, height, true);
        map = DirectionTunnelGen(map, minPathWidth, maxPathWidth, maxPathChange, roughness, windyness);
        return map;
    }

    //make our tunnel
    private int[,] DirectionTunnelGen(int[,] map, int minPathWidth, int maxPathWidth, int maxPathChange, int roughness, int windyness)
    {
        // pathWidth is a half width. The carved span is pathStart - pathWidth through pathStart +
        // pathWidth, so a value of 2 carves 5 cells.
        int pathWidth = 1;

        //mark where the beginning of our current path piece is.
        int pathStart = map.GetUpperBound(0) / 2;

        // The roughness and windyness rolls use this generator. The width and offset changes use
        // UnityEngine.Random.
        System.Random rand = new System.Random(Time.time.GetHashCode());

        //first map spot is set to 0, so that path generation occurs correctly.
        for (int i = -pathWidth; i <= pathWidth; i++)
        {
            // The first row is carved 3 cells wide around the middle column.
            map[(pathStart + i), 0] = 0;
        }

        //since we marked the first column, start at the second column.
        for (int j = 1; j < map.GetUpperBound(1); j++)
        {
            //increase or decrease roughness
            if (rand.Next(0, 100) > roughness)
            {
                //we want our pathway between min and max, 
                //so that our pathway doesn't get too thin or wide. 
                int tempChange = Random.Range(-maxPathWidth, maxPathWidth);
                // The int Random.Range excludes its max, so the change falls in [-maxPathWidth,
                // maxPathWidth - 1].
                pathWidth += tempChange;
                if (pathWidth < minPathWidth)
                {
                    pathWidth = minPathWidth;
                }
                if (pathWidth > maxPathWidth)
                {
                    pathWidth = maxPathWidth;
                }
            }

            //increase or decrease windyness
            if (rand.Next(0, 100) > windyness)
            {
                //winding section of pathway
                int tempChange = Random.Range(-maxPathChange, maxPathChange);
                pathStart += tempChange;
                // The start is clamped to maxPathWidth through upperBound - maxPathWidth, so
                // pathStart ± pathWidth stays inside the array. This needs the map to be wider
                // than twice maxPathWidth.
                if (pathStart < maxPathWidth)
                {
                    pathStart = maxPathWidth;
                }
                if (pathStart > (map.GetUpperBound(0) - maxPathWidth))
                {
                    pathStart = (map.GetUpperBound(0) - maxPathWidth);
                }
            }

            //mark current y with path width at current x
            for (int i = -pathWidth; i <= pathWidth; i++)
            {
                map[(pathStart + i), j] = 0;
            }
        }
        return map;

    }
}
