/*
 * Creates the SharedLinkIndex map index table, which GetAsync uses to find links by id and the
 * cleanup task uses to find expired ones. Returning 1 records the schema version that later update
 * methods build on.
 */
using OrchardCore.Data.Migration;

namespace OrchardCore.DataPipelines.SharedLinks;

public sealed class SharedLinkMigrations : DataMigration
{
    public async Task<int> CreateAsync()
    {
        // String columns take their lengths from SharedLinkIndex constants. Token hash,
        // recipients, revocation and use counts are not indexed and are read only from the stored
        // document.
        await SchemaBuilder.CreateMapIndexTableAsync<SharedLinkIndex>(table => table
            .Column<string>(nameof(SharedLinkIndex.LinkId), column => column.WithLength(SharedLinkIndex.MaxIdLength))
            .Column<string>(nameof(SharedLinkIndex.Kind), column => column.WithLength(SharedLinkIndex.MaxKindLength))
            .Column<string>(nameof(SharedLinkIndex.ResourceId), column => column.WithLength(SharedLinkIndex.MaxResourceIdLength))
            .Column<string>(nameof(SharedLinkIndex.Title), column => column.WithLength(SharedLinkIndex.MaxTitleLength))
            .Column<string>(nameof(SharedLinkIndex.SourceName), column => column.WithLength(SharedLinkIndex.MaxTitleLength))
            .Column<DateTime>(nameof(SharedLinkIndex.CreatedUtc))
            .Column<DateTime>(nameof(SharedLinkIndex.ExpiresUtc)));

        return 1;
    }
}
