/*
 * Checks the loaded data tables: row counts, lookup by number or by string key, lists built from a
 * key, and null for keys that are absent.
 */
using Xunit;

public class TemplateTests
{
    [Fact]
    public void LevelTablesFindRowsByKeyAndByWholeKeyPrefix()
    {
        Assert.Equal(31, MapRuleTemplateNormal.Dic().Count);
        Assert.Equal(3, MapRuleTemplateNormal.Tem(3).ScorePer);
        Assert.Single(MapRuleTemplateNormal.Lis(1));
        // Row 3 exists but key 31 does not, even though the table has 31 rows.
        Assert.Null(MapRuleTemplateNormal.Tem(31));

        Assert.Equal(51, MapRuleTemplateEndless.Dic().Count);
        Assert.Equal("50", MapRuleTemplateEndless.Tem(50).key);
        Assert.Null(MapRuleTemplateEndless.Tem("x"));

        Assert.Equal(51, MapRuleTemplate1Table.Dic().Count);
        Assert.Single(MapRuleTemplate1Table.Lis(5));
        Assert.Null(MapRuleTemplate1Table.Tem(1, 2));

        Assert.Equal(31, MapRuleTemplate2Table2.Dic().Count);
        Assert.Equal(31, MapRuleTemplate2Table2.Lis().Count);
        Assert.Null(MapRuleTemplate2Table2.Tem(99));
    }

    [Fact]
    public void MissionTableHoldsTheTutorialRowsAndMissesUnknownKeys()
    {
        Assert.Equal(519, MissionConfigTemplate.Dic().Count);
        var first = MissionConfigTemplate.Tem(1001);
        Assert.Equal(0, first.level);
        Assert.Equal(360, first.redstart);
        Assert.Same(first, MissionConfigTemplate.Tem("1001"));
        // String keys must match exactly; a leading zero finds no row.
        Assert.Null(MissionConfigTemplate.Tem("01001"));
        Assert.Single(MissionConfigTemplate.Lis(1519));
    }
}
