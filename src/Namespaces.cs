// Namespaces that src/ names in its using directives but declares nowhere else, declared empty so the usings compile.
namespace com.brataren.init {}
namespace com.brataren.singleton {}
namespace com.brataren.mga.common.log {}
namespace com.brataren.tinyPuppies.Scripts.Analytics.EventLogger {}
namespace Assets.Scripts.constants {}
namespace BrataRen.ZooRescue {}
namespace GameDataEditor {}
