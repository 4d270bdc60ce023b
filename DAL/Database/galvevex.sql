-- The database of the deals shop: tables, the procedure PesqOrderDetails and the seed data.
DROP TABLE IF EXISTS `Cart`;
DROP TABLE IF EXISTS `OrderDetail`;
DROP TABLE IF EXISTS `Order`;
DROP TABLE IF EXISTS `Comentario`;
DROP TABLE IF EXISTS `Premios`;
DROP TABLE IF EXISTS `TipoPremio`;
DROP TABLE IF EXISTS `EnvioNewsletter`;
DROP TABLE IF EXISTS `Settings`;
DROP TABLE IF EXISTS `Cliente`;
DROP TABLE IF EXISTS `Detalhe`;
DROP TABLE IF EXISTS `Deal`;
DROP TABLE IF EXISTS `Artigo`;
DROP TABLE IF EXISTS `GeoLocal`;
DROP TABLE IF EXISTS `Parceiro`;
DROP TABLE IF EXISTS `Localidade`;
DROP TABLE IF EXISTS `Zona`;
CREATE TABLE `Zona` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `Nome` varchar(100),
  PRIMARY KEY (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `Localidade` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `ZonaId` int NOT NULL,
  `Nome` varchar(100),
  PRIMARY KEY (`Id`),
  FOREIGN KEY (`ZonaId`) REFERENCES `Zona` (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `Parceiro` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `Nome` varchar(100),
  `NIF` int,
  `Email` varchar(100),
  `Telefone` varchar(20),
  `Morada` varchar(250),
  `CodPostal` varchar(8),
  `Localidade` varchar(40),
  `Url` varchar(250),
  `Apresentacao` text,
  PRIMARY KEY (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `GeoLocal` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `ParceiroId` int NOT NULL,
  `Latitude` varchar(20),
  `Longitude` varchar(20),
  PRIMARY KEY (`Id`),
  FOREIGN KEY (`ParceiroId`) REFERENCES `Parceiro` (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `Artigo` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `ParceiroId` int NOT NULL,
  `Imagem` varchar(250),
  PRIMARY KEY (`Id`),
  FOREIGN KEY (`ParceiroId`) REFERENCES `Parceiro` (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `Deal` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `ArtigoId` int NOT NULL,
  `QuantidadeMinima` int NOT NULL,
  `QuantidadeMaxima` int NOT NULL,
  `PrecoVenda` decimal(10,2) NOT NULL,
  `PrecoDesconto` decimal(10,2) NOT NULL,
  `Descricao` varchar(250),
  `Texto` text,
  `Data` datetime NOT NULL,
  `LocalidadeId` int NOT NULL,
  `TotalComprado` int NOT NULL,
  `Expira` datetime NOT NULL,
  `Disponivel` tinyint(1) NOT NULL DEFAULT 0,
  `ParceiroId` int NOT NULL,
  PRIMARY KEY (`Id`),
  FOREIGN KEY (`ArtigoId`) REFERENCES `Artigo` (`Id`),
  FOREIGN KEY (`LocalidadeId`) REFERENCES `Localidade` (`Id`),
  FOREIGN KEY (`ParceiroId`) REFERENCES `Parceiro` (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `Detalhe` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `DealId` int NOT NULL,
  `Texto` varchar(500),
  PRIMARY KEY (`Id`),
  FOREIGN KEY (`DealId`) REFERENCES `Deal` (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `Cliente` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `IDSocial` varchar(250),
  `Nome` varchar(160),
  `Sexo` varchar(1),
  `DisplayName` varchar(100),
  `Referencia` varchar(32),
  `UriImagem` varchar(250),
  `Email` varchar(100),
  `Localidade` varchar(40),
  `Telefone` varchar(20),
  `DataNascimento` datetime,
  `CodPostal` varchar(8),
  `Morada` varchar(250),
  PRIMARY KEY (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `Settings` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `ClienteId` int NOT NULL,
  `DealExpire` tinyint(1) NOT NULL DEFAULT 0,
  `FriendReferenced` tinyint(1) NOT NULL DEFAULT 0,
  `PremioAdicionado` tinyint(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`Id`),
  FOREIGN KEY (`ClienteId`) REFERENCES `Cliente` (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `EnvioNewsletter` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `Email` varchar(100),
  PRIMARY KEY (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `TipoPremio` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `Nome` varchar(100),
  PRIMARY KEY (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `Premios` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `ClienteId` int NOT NULL,
  `TipoPremioId` int NOT NULL,
  `Descricao` varchar(250),
  `Valor` decimal(10,2) NOT NULL,
  `Data` datetime NOT NULL,
  `Activo` tinyint(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`Id`),
  FOREIGN KEY (`ClienteId`) REFERENCES `Cliente` (`Id`),
  FOREIGN KEY (`TipoPremioId`) REFERENCES `TipoPremio` (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `Comentario` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `DealId` int NOT NULL,
  `ClienteId` int NOT NULL,
  `Texto` text,
  `Data` datetime NOT NULL,
  PRIMARY KEY (`Id`),
  FOREIGN KEY (`DealId`) REFERENCES `Deal` (`Id`),
  FOREIGN KEY (`ClienteId`) REFERENCES `Cliente` (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `Order` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `Data` datetime NOT NULL,
  `IdCliente` int NOT NULL,
  `Total` decimal(10,2) NOT NULL,
  `PrimeiroNome` varchar(160),
  `UltimoNome` varchar(160),
  `Morada` varchar(250),
  `CodPostal` varchar(8),
  `Localidade` varchar(40),
  `Telefone` varchar(20),
  `Email` varchar(100),
  `Pendente` tinyint(1) NOT NULL DEFAULT 0,
  `IdPaypal` varchar(50),
  PRIMARY KEY (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `OrderDetail` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `OrderId` int NOT NULL,
  `DealId` int NOT NULL,
  `Quantidade` int NOT NULL,
  `ValorUn` decimal(10,2) NOT NULL,
  `Oferta` tinyint(1) NOT NULL DEFAULT 0,
  `EmailDest` varchar(100),
  `EuImprimo` tinyint(1) NOT NULL DEFAULT 0,
  `Mensagem` varchar(500),
  `NomeDe` varchar(100),
  `NomePara` varchar(100),
  PRIMARY KEY (`Id`),
  FOREIGN KEY (`DealId`) REFERENCES `Deal` (`Id`),
  FOREIGN KEY (`OrderId`) REFERENCES `Order` (`Id`)
) DEFAULT CHARSET=utf8mb4;
CREATE TABLE `Cart` (
  `Id` int NOT NULL AUTO_INCREMENT,
  `Quantidade` int NOT NULL,
  `IdSession` varchar(100),
  `DealId` int NOT NULL,
  `ClienteId` int,
  `Oferta` tinyint(1) NOT NULL DEFAULT 0,
  `EmailDest` varchar(100),
  `EuImprimo` tinyint(1) NOT NULL DEFAULT 0,
  `Mensagem` varchar(500),
  `NomeDe` varchar(100),
  `NomePara` varchar(100),
  PRIMARY KEY (`Id`),
  FOREIGN KEY (`DealId`) REFERENCES `Deal` (`Id`)
) DEFAULT CHARSET=utf8mb4;

DROP PROCEDURE IF EXISTS `PesqOrderDetails`;
DELIMITER //
-- The lines of a client's orders: all orders when fOrder is 0, else that order only.
CREATE PROCEDURE `PesqOrderDetails`(IN fIdCliente INT, IN fOrder INT)
BEGIN
  SELECT d.`Descricao` AS `Nome`, od.`Quantidade` AS `NUnidades`, o.`Data` AS `DataCompra`,
         od.`ValorUn`, od.`Quantidade` * od.`ValorUn` AS `Total`, od.`Oferta`,
         od.`NomePara` AS `NomeOferta`, d.`Expira`,
         od.`ValorUn` < d.`PrecoVenda` AS `TemDesconto`,
         od.`Quantidade` * (d.`PrecoVenda` - od.`ValorUn`) AS `ValorDesconto`
  FROM `OrderDetail` od
  JOIN `Order` o ON o.`Id` = od.`OrderId`
  JOIN `Deal` d ON d.`Id` = od.`DealId`
  WHERE o.`IdCliente` = fIdCliente AND (fOrder = 0 OR o.`Id` = fOrder)
  ORDER BY o.`Data` DESC, od.`Id`;
END //
DELIMITER ;

INSERT INTO `Zona` (`Id`, `Nome`) VALUES (1, 'Norte'), (2, 'Sul');
INSERT INTO `Localidade` (`Id`, `ZonaId`, `Nome`) VALUES (1, 1, 'Porto'), (2, 2, 'Lisboa');
INSERT INTO `Parceiro` (`Id`, `Nome`, `NIF`, `Email`, `Telefone`, `Morada`, `CodPostal`, `Localidade`, `Url`, `Apresentacao`) VALUES
  (1, 'Restaurante Ribeira', 501234567, 'geral@ribeira.pt', '223456789', 'Cais da Ribeira 12', '4050-510', 'Porto', 'http://ribeira.pt', 'Cozinha tradicional junto ao rio.'),
  (2, 'Spa Tejo', 502345678, 'info@spatejo.pt', '213456789', 'Rua do Alecrim 40', '1200-018', 'Lisboa', 'http://spatejo.pt', 'Massagens e tratamentos de bem-estar.');
INSERT INTO `GeoLocal` (`Id`, `ParceiroId`, `Latitude`, `Longitude`) VALUES (1, 1, '41.1406', '-8.6131'), (2, 2, '38.7093', '-9.1436');
INSERT INTO `Artigo` (`Id`, `ParceiroId`, `Imagem`) VALUES (1, 1, '/Content/images/ecyu2wwn.gif'), (2, 2, '/Content/images/ecyu2wwn.gif');
INSERT INTO `Deal` (`Id`, `ArtigoId`, `QuantidadeMinima`, `QuantidadeMaxima`, `PrecoVenda`, `PrecoDesconto`, `Descricao`, `Texto`, `Data`, `LocalidadeId`, `TotalComprado`, `Expira`, `Disponivel`, `ParceiroId`) VALUES
  (1, 1, 10, 100, 40.00, 20.00, 'Jantar para dois', 'Jantar para dois com vista para o rio Douro', '2026-12-01 00:00:00', 1, 12, '2027-12-31 23:59:59', 1, 1),
  (2, 2, 5, 50, 60.00, 45.00, 'Massagem relaxante', 'Massagem relaxante de uma hora em Lisboa', '2026-11-20 00:00:00', 2, 3, '2027-12-31 23:59:59', 1, 2);
INSERT INTO `Detalhe` (`DealId`, `Texto`) VALUES
  (1, 'Entrada, prato principal e sobremesa'), (1, 'Válido de segunda a quinta'),
  (2, 'Massagem de 60 minutos'), (2, 'Marcação obrigatória');
INSERT INTO `TipoPremio` (`Id`, `Nome`) VALUES (1, 'Referência');
