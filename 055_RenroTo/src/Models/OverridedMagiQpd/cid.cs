namespace RenroTo.Models.OverridedMagiQpd
{
    /// <summary>
    /// Class ids of the product database, one constant per product class that the models handle. The names are
    /// the ids themselves (Class + id) where the code gives no symbolic name; ecid maps between the two.
    /// </summary>
    public class cid
    {
        public const uint Class4277825 = 4277825u;
        public const uint Class4342595 = 4342595u;
        public const uint Class4342852 = 4342852u;
        public const uint Class4346947 = 4346947u;
        public const uint Class4408129 = 4408129u;
        public const uint Class4408899 = 4408899u;
        public const uint Class4409160 = 4409160u;
        public const uint Class4411976 = 4411976u;
        public const uint Class4474177 = 4474177u;
        public const uint Class4474433 = 4474433u;
        public const uint Class4476241 = 4476241u;
        public const uint Class4476737 = 4476737u;
        public const uint Class4477527 = 4477527u;
        public const uint Class4477761 = 4477761u;
        public const uint Class4478807 = 4478807u;
        public const uint Class4479048 = 4479048u;
        public const uint Class4607304 = 4607304u;
        public const uint Class4610113 = 4610113u;
        public const uint Class4673584 = 4673584u;
        public const uint Class4871235 = 4871235u;
        public const uint Class5260880 = 5260880u;
        public const uint Class5264215 = 5264215u;
        public const uint Class5392456 = 5392456u;
        public const uint Class5395523 = 5395523u;
        public const uint Class5396040 = 5396040u;
        public const uint Class5457736 = 5457736u;
        public const uint Class5460808 = 5460808u;
        public const uint Class5461059 = 5461059u;
        public const uint Class5461576 = 5461576u;
        public const uint Class5462081 = 5462081u;
        public const uint Class5521987 = 5521987u;
        public const uint Class5522241 = 5522241u;
        public const uint Class5522243 = 5522243u;
        public const uint Class5524035 = 5524035u;
        public const uint Class5526083 = 5526083u;
        public const uint Class5526339 = 5526339u;
        public const uint Class5526342 = 5526342u;
        public const uint Class5526595 = 5526595u;
        public const uint Class5527126 = 5527126u;
        public const uint Class5582853 = 5582853u;
        public const uint Class5591112 = 5591112u;
        public const uint Class5591880 = 5591880u;
        public const uint Class5649224 = 5649224u;
        public const uint Class5654344 = 5654344u;
        public const uint Class5655895 = 5655895u;
        public const uint Class5657667 = 5657667u;
        public const uint Class5719635 = 5719635u;
        public const uint Class5721939 = 5721939u;
        public const uint Class5724225 = 5724225u;
        public const uint Class5724232 = 5724232u;
        public const uint Class5724243 = 5724243u;
        public const uint Class5754496 = 5754496u;
        public const uint Class5784897 = 5784897u;
        public const uint Class5788739 = 5788739u;
        public const uint Class5920328 = 5920328u;
        public const uint Class6242882 = 6242882u;
        public const uint Class6242896 = 6242896u;
        public const uint Class6242899 = 6242899u;
        public const uint Class6243394 = 6243394u;
        public const uint Class6243408 = 6243408u;
        public const uint Class6243411 = 6243411u;
        public const uint Class6244930 = 6244930u;
        public const uint Class6244944 = 6244944u;
        public const uint Class6244947 = 6244947u;
        public const uint Class6245968 = 6245968u;
        public const uint Class6245971 = 6245971u;
        public const uint Class6246210 = 6246210u;
        public const uint Class6246224 = 6246224u;
        public const uint Class6246227 = 6246227u;
        public const uint Class6246466 = 6246466u;
        public const uint Class6246480 = 6246480u;
        public const uint Class6246483 = 6246483u;
        public const uint Class6246978 = 6246978u;
        public const uint Class6246992 = 6246992u;
        public const uint Class6246995 = 6246995u;
        public const uint Class6247234 = 6247234u;
        public const uint Class6247490 = 6247490u;
        public const uint Class6247491 = 6247491u;
        public const uint Class6247504 = 6247504u;
        public const uint Class6247507 = 6247507u;
        public const uint Class6248008 = 6248008u;
        public const uint Class6248514 = 6248514u;
        public const uint Class6248528 = 6248528u;
        public const uint Class6248531 = 6248531u;
        public const uint Class6248770 = 6248770u;
        public const uint Class6248784 = 6248784u;
        public const uint Class6248787 = 6248787u;
    }
}
