/**
 * 项目相关的全局常量
 */
public static class Const {
    /// <summary>
    /// Four zombie name lists. Each name matches a ZombieType member, and RemoteMaleZombie1 and
    /// RemoteMaleZombie2 appear in none of them.
    /// </summary>
    public static string[] t1 = { "FemaleZombie1", "FemaleZombie2", "FemaleZombie3", "FemaleZombie4", "MaleZombie1", "MaleZombie2", "MaleZombie3", "MaleZombie4", "dog" };
    public static string[] t2 = { "crawlFemaleZombie1", "crawlMaleZombie1", "FatZombie1", "FatZombie2", "MaleRunZombie1", "MaleRunZombie2", "FemaleRunZombie1", "FemaleRunZombie2" };
    public static string[] t3 = { "crawlFemaleZombie2", "crawlMaleZombie2", "crawlFatZombie1", "crawlFatZombie2", "FatRunZombie1", "FatRunZombie2", "pangpang_gai" };
    public static string[] t4 = { "police" };

    /// <summary>
    /// Members take their numbers from their position, so inserting or reordering members changes
    /// the values of those after it.
    /// </summary>
    public enum ZombieType { crawlFatZombie1, crawlFatZombie2, crawlFemaleZombie1, crawlFemaleZombie2, crawlMaleZombie1, crawlMaleZombie2, dog, FatZombie1, FatZombie2, FemaleZombie1, FemaleZombie2, FemaleZombie3, FemaleZombie4, MaleZombie1, MaleZombie2, MaleZombie3, MaleZombie4, pangpang_gai, police, RemoteMaleZombie1, RemoteMaleZombie2, MaleRunZombie1, MaleRunZombie2, FemaleRunZombie1, FemaleRunZombie2, FatRunZombie1, FatRunZombie2 };
}
