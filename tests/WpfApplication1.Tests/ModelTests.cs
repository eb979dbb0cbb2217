/*
 * Verifies that the FlotaDBEntities model's Sytuacjes set has exactly the Sytuacje class's
 * property names and maps to the Sytuacje store table, using metadata loaded through the
 * configured connection string.
 */
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using Xunit;

namespace WpfApplication1.Tests
{
    public class ModelTests
    {
        [Fact]
        public void SytuacjesHasEveryPropertyOfSytuacjeAndMapsToItsTable()
        {
            // res://* only searches loaded assemblies, so the program's exe is loaded first.
            var properties = typeof(Sytuacje).GetProperties().Select(p => p.Name).OrderBy(n => n);
            // A missing FlotaDBEntities entry makes the indexer return null, so the test fails
            // here.
            string cs = ConfigurationManager.ConnectionStrings["FlotaDBEntities"].ConnectionString;
            MetadataWorkspace workspace = new EntityConnection(cs).GetMetadataWorkspace();

            // Single throws unless exactly one container and one set match, so both absent and
            // duplicate names fail the test.
            EntitySetMapping mapping = workspace.GetItems<EntityContainerMapping>(DataSpace.CSSpace)
                .Single(c => c.ConceptualEntityContainer.Name == "FlotaDBEntities")
                .EntitySetMappings.Single(m => m.EntitySet.Name == "Sytuacjes");

            // Both name lists are sorted, so declaration order does not affect the comparison.
            Assert.Equal(properties, mapping.EntitySet.ElementType.Properties.Select(p => p.Name).OrderBy(n => n));
            Assert.Equal("Sytuacje", mapping.EntityTypeMappings.Single().Fragments.Single().StoreEntitySet.Name);
        }
    }
}
