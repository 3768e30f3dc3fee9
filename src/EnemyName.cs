/// <summary>
/// Enemy kinds, numbered as Spawner.enemyPrefab is indexed (WordManager.GetIndex picks 0 to 3).
/// </summary>
public enum EnemyName
{
    dragon,
    archer,
    orc,
    gargoyle,
    elite
}
